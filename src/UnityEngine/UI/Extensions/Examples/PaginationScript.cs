/*
 * On click, sends the horizontal scroll snap to the screen index in Page; with no scroll snap
 * assigned, the click does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions.Examples
{
    public class PaginationScript : MonoBehaviour , IPointerClickHandler {
	
        public HorizontalScrollSnap hss;
        public int Page;
        public void OnPointerClick(PointerEventData eventData)
        {	
            if (hss != null)
            {
                // simulate a pageturn
                hss.GoToScreen(Page);

            }
        }
    }
}
