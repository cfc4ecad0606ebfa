/*
 * Runs a timed splash sequence with a full-screen overlay image. After 1.5 seconds the black
 * overlay fades away to show the splash images. After 1 second more it fades back to black, the
 * images are hidden, and it fades away again before the overlay is deactivated.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Splash : MonoBehaviour {
	public GameController gameControllerScript;

	GameObject effectPanel;
	Image      effectPanelImage;

	Image[] splashImages;
	Color   effectColor;
	Color   effectColorNoAlpha;

	void OnEnable() {
		// Includes any Image on this object itself, so that one is hidden too.
		splashImages = GetComponentsInChildren<Image>();

		effectPanel      = GameObject.Find("EffectPanel");
		effectPanelImage = effectPanel.GetComponent<Image>();

		effectColor        = new Color(0, 0, 0, 1f);
		effectColorNoAlpha = new Color(0, 0, 0, 0);

		StartCoroutine(StartEffect());
	}


	IEnumerator StartEffect() {
		yield return new WaitForSeconds(1.5f);

		yield return StartCoroutine(FadeOutEffect());

		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(FadeInEffect());

		for (int index = 0; index < splashImages.Length; index++) {
			splashImages[index].enabled = false;
		}

		yield return StartCoroutine(FadeOutEffect());
		effectPanel.SetActive(false);
	}

	IEnumerator FadeOutEffect() {
		effectPanelImage.color = effectColor;

		// Alpha drops 0.05 per frame, so a fade takes about 20 frames whatever the frame rate; it
		// ends slightly below 0 and is then reset exactly.
		while (effectPanelImage.color.a >= 0) {
			effectPanelImage.color = new Color(effectPanelImage.color.r, effectPanelImage.color.g,
				effectPanelImage.color.b, effectPanelImage.color.a - 0.05f);
			yield return new WaitForEndOfFrame();
		}

		effectPanelImage.color = effectColorNoAlpha;
	}

	IEnumerator FadeInEffect() {
		effectPanelImage.color = effectColorNoAlpha;

		while (effectPanelImage.color.a <= 1f) {
			effectPanelImage.color = new Color(effectPanelImage.color.r, effectPanelImage.color.g,
				effectPanelImage.color.b, effectPanelImage.color.a + 0.05f);
			yield return new WaitForEndOfFrame();
		}

		effectPanelImage.color = effectColor;
	}
}
