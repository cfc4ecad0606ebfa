/*
 * Does the same as the vertical example, feeding a row of cells that are laid out left to right.
 * The position controller's events redraw the cells, and UpdateData hands in the items. A press
 * arrives through the shared context, selects that item and scrolls to it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
    public class Example03ScrollView : FancyScrollView<Example03CellDto, Example03ScrollViewContext>
    {
        [SerializeField] ScrollPositionController scrollPositionController = default;

        readonly Example03ScrollViewContext context = new Example03ScrollViewContext();

        new void Awake()
        {
            scrollPositionController.OnUpdatePosition.AddListener(UpdatePosition);

            // The cells get the context when they are made.
            context.OnPressedCell = OnPressedCell;
            SetContext(context);
            // Awake is hidden with new, so the base's setup runs only because of this call.
            base.Awake();
        }

        public void UpdateData(List<Example03CellDto> data)
        {
            // The caller's list is kept, not copied, so its later changes appear at the next
            // redraw.
            cellData = data;
            scrollPositionController.SetDataCount(cellData.Count);
            UpdateContents();
        }

        void OnPressedCell(Example03ScrollViewCell cell)
        {
            // The pressed cell becomes the selected one and scrolls to the centre.
            context.SelectedIndex = cell.DataIndex;
            scrollPositionController.ScrollTo(cell.DataIndex, 0.35f);
            // The redraw shows the new selection at once, before the scroll starts.
            UpdateContents();
        }
    }
}
