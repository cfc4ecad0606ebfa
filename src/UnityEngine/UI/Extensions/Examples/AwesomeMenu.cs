/*
 * Opens the menu through its base class, tints the background by scaling the colour (129, 197, 34)
 * by the given factor, and shows that factor as a percentage in the title.
 */
namespace UnityEngine.UI.Extensions.Examples
{
    public class AwesomeMenu : Menu<AwesomeMenu>
    {
        public Image Background;
        public Text Title;

        public static void Show(float awesomeness)
        {
            Open();
            Instance.Background.color = new Color32(
                (byte)(129f * awesomeness),
                (byte)(197f * awesomeness),
                (byte)(34f * awesomeness),
                255
            );
            Instance.Title.text = string.Format("This menu is {0:P} awesome", awesomeness);
        }

        public static void Hide()
        {
            Close();
        }
    }
}
