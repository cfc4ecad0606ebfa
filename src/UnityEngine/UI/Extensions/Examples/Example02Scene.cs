/*
 * On Start, builds twenty cell data items labelled Cell 0 through Cell 19 and passes them to the
 * assigned scroll view.
 */
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
    public class Example02Scene : MonoBehaviour
    {
        [SerializeField] Example02ScrollView scrollView = default;

        void Start()
        {
            var cellData = Enumerable.Range(0, 20)
                .Select(i => new Example02CellDto { Message = "Cell " + i })
                .ToList();

            scrollView.UpdateData(cellData);
        }
    }
}
