/*
 * A selectable cell. It shows the item's message and tints its image when its index is the
 * context's selected one. A press of its button goes to the view through the context's callback.
 */
namespace UnityEngine.UI.Extensions.Examples
{
    public class Example02ScrollViewCell : FancyScrollViewCell<Example02CellDto, Example02ScrollViewContext>
    {
        [SerializeField] Text message = default;
        [SerializeField] Image image = default;
        [SerializeField] Button button = default;

        void Start()
        {
            // Context is read when the button is clicked, not when the listener is added, so the
            // press goes to whatever context the cell holds then.
            button.onClick.AddListener(() => Context.OnPressedCell(this));
        }

        public override void UpdateContent(Example02CellDto itemData)
        {
            message.text = itemData.Message;

            // The selected cell is tinted blue.
            image.color = Context.SelectedIndex == DataIndex ? new Color(0f, 0.5f, 1f) : Color.white;
        }

        /// <summary>
        /// Example: position 0.8 gives y = (0.5 − 0.8) × 500 = −150, below the centre.
        /// </summary>
        public override void UpdatePosition(float position)
        {
            // 0 is the top of the view, 0.5 its centre, 1 its bottom.
            transform.localPosition = new Vector3(0, (0.5f - position) * 500f);
        }
    }
}
