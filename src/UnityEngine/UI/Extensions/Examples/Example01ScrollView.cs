/*
 * Links a scroll position controller to the base scroll view: controller position updates call
 * UpdatePosition, and UpdateData stores new cells, gives the controller their count, then
 * refreshes the contents.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
    public class Example01ScrollView : FancyScrollView<Example01CellDto>
    {
        [SerializeField] ScrollPositionController scrollPositionController = default;

        void Awake()
        {
            base.Awake();

            scrollPositionController.OnUpdatePosition.AddListener(UpdatePosition);
        }

        public void UpdateData(List<Example01CellDto> data)
        {
            cellData = data;

            scrollPositionController.SetDataCount(cellData.Count);
            UpdateContents();
        }
    }
}
