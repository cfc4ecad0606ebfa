/*
 * Copies the input field's text into the radial slider's value or angle. A failed parse leaves the
 * number at 0, and the angle path accepts only whole numbers, so 45.5 sets 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace UnityEngine.UI.Extensions.Examples
{
    public class UpdateRadialValue : MonoBehaviour {

        public InputField input;
        public RadialSlider slider;
        // Use this for initialization
        void Start () {
		
        }

        public void UpdateSliderValue()
        {
            float val;
            float.TryParse(input.text, out val);
            slider.Value = val;

        }



        public void UpdateSliderAndle()
        {
            int val;
            int.TryParse(input.text, out val);
            slider.Angle = val;

        }
    }
}
