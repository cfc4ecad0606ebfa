/*
 * A selectable cell in a horizontal row. It writes the item's message and colours its image blue
 * only when its index matches the context's selected index. Its button sends the press back to the
 * view through the context.
 */
namespace UnityEngine.UI.Extensions.Examples
{
    public class Example03ScrollViewCell : FancyScrollViewCell<Example03CellDto, Example03ScrollViewContext>
    {
        [SerializeField] Text message = default;
        [SerializeField] Image image = default;
        [SerializeField] Button button = default;

        void Start()
        {
            // The lambda reads Context at click time, so the cell must have its context before the
            // first press.
            button.onClick.AddListener(() => Context.OnPressedCell(this));
        }

        public override void UpdateContent(Example03CellDto itemData)
        {
            message.text = itemData.Message;

            // The selected cell is tinted blue.
            image.color = Context.SelectedIndex == DataIndex ? new Color(0f, 0.5f, 1f) : Color.white;
        }

        /// <summary>
        /// Example: position 0.25 gives x = (0.25 − 0.5) × 800 = −200, and the row spans −400 to
        /// 400.
        /// </summary>
        public override void UpdatePosition(float position)
        {
            // The cells run from left (0) to right (1), the centre at 0.5.
            transform.localPosition = new Vector3((position - 0.5f) * 800f, 0);
        }
    }
}
