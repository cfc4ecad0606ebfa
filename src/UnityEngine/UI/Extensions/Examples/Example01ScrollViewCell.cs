/*
 * Shows one item: its message goes into a Text, and its place in the view becomes a vertical
 * offset.
 */
namespace UnityEngine.UI.Extensions.Examples
{
    public class Example01ScrollViewCell : FancyScrollViewCell<Example01CellDto>
    {
        [SerializeField] Text message = default;

        public override void UpdateContent(Example01CellDto itemData)
        {
            message.text = itemData.Message;
        }

        /// <summary>
        /// Example: position 0.2 gives y = (0.5 − 0.2) × 500 = 150.
        /// </summary>
        public override void UpdatePosition(float position)
        {
            // 0 is the top of the view, 0.5 its centre, 1 its bottom.
            transform.localPosition = new Vector3(0, (0.5f - position) * 500f);
        }
    }
}
