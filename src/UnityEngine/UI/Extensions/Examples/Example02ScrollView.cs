/*
 * Lists items of which one can be selected. The position controller's events redraw the cells, and
 * UpdateData hands in the items. A pressed cell reports back through the context the cells share,
 * becomes the selected index and is scrolled to.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
    public class Example02ScrollView : FancyScrollView<Example02CellDto, Example02ScrollViewContext>
    {
        [SerializeField] ScrollPositionController scrollPositionController = default;

        readonly Example02ScrollViewContext context = new Example02ScrollViewContext();

        new void Awake()
        {
            scrollPositionController.OnUpdatePosition.AddListener(UpdatePosition);

            // The cells get the context when they are made.
            context.OnPressedCell = OnPressedCell;
            SetContext(context);
            // This Awake hides the base one, so the base's own setup runs only through this
            // explicit call.
            base.Awake();
        }

        public void UpdateData(List<Example02CellDto> data)
        {
            // The list is kept by reference, so the caller's later changes show at the next
            // redraw.
            cellData = data;
            scrollPositionController.SetDataCount(cellData.Count);
            UpdateContents();
        }

        void OnPressedCell(Example02ScrollViewCell cell)
        {
            // The pressed cell becomes the selected one and scrolls to the centre.
            context.SelectedIndex = cell.DataIndex;
            scrollPositionController.ScrollTo(cell.DataIndex, 0.35f);
            // Redrawing at once makes the new tint show before the scroll has moved anything.
            UpdateContents();
        }
    }
}
