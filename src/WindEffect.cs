/*
 * Sways an object around its starting z rotation and pulses its x scale upward from its starting
 * value, with each effect switched on in the inspector. OnEnable records the start values and
 * computes both ranges and speeds. Update then moves each value toward its current bound at a
 * fixed rate per second, clamps it there and reverses direction.
 */
using UnityEngine;

public class WindEffect : MonoBehaviour {
	[Header("Movement")] public bool enableMovement;
	public float maxOffsetMovement;
	public float randomOffsetMovementValue;
	public float increaseMovementValue;
	public float randomIncreaseMovementValue;

	[Header("Scale")] public bool enableScale;
	public float maxOffsetScale;
	public float randomOffsetScaleValue;
	public float increaseScaleValue;
	public float randomIncreaseScaleValue;

	private bool  moveForward;
	private float minHorizontalMovementValue;
	private float maxHorizontalMovementValue;
	private float currentIncreaseMovementValue;

	private bool  scaleUp;
	private float minHorizontalScaleValue;
	private float maxHorizontalScaleValue;
	private float currentIncreaseScaleValue;

	private Vector3 startingRotation;
	private Vector3 currentRotation;

	private Vector3 startingScale;
	private Vector3 currentScale;

	private void OnEnable() {
		startingRotation = transform.localEulerAngles;
		// Euler angles read back in 0..360, so 350 becomes -10, which keeps the range around the
		// start continuous.
		startingRotation.z =
			startingRotation.z > 180 ? startingRotation.z - 360 : startingRotation.z;

		startingScale = transform.localScale;

		ChooseNewMovementValue();
		ChooseNewScaleValue();
	}

	private void ChooseNewMovementValue() {
		// The swing is centred on the start angle; for example, start 0 with offsets 10 and 4
		// gives bounds -7 and 7.
		minHorizontalMovementValue = startingRotation.z - (maxOffsetMovement + randomOffsetMovementValue) * 0.5f;
		maxHorizontalMovementValue = startingRotation.z + (maxOffsetMovement + randomOffsetMovementValue) * 0.5f;
		currentIncreaseMovementValue = increaseMovementValue + randomIncreaseMovementValue;
	}

	private void ChooseNewScaleValue() {
		// Scale only grows from the starting x; for example, start 1 with offsets 0.2 and 0.1
		// gives the range 1 to 1.3.
		minHorizontalScaleValue = startingScale.x;
		maxHorizontalScaleValue = minHorizontalScaleValue + maxOffsetScale + randomOffsetScaleValue;
		currentIncreaseScaleValue = increaseScaleValue + randomIncreaseScaleValue;
	}

	private void Update() {
		if (enableMovement) {
			HandleMovement();
		}

		if (enableScale) {
			HandleScale();
		}
	}

	private void HandleMovement() {
		currentRotation = transform.localEulerAngles;
		currentRotation.z = currentRotation.z > 180 ? currentRotation.z - 360 : currentRotation.z;

		// moveForward starts false, so the first swing heads for the lower bound. Bounds and speed
		// are recomputed from the public fields at each turn, so inspector changes apply from the
		// next turn.
		if (moveForward) {
			currentRotation.z += currentIncreaseMovementValue * Time.deltaTime;

			if (currentRotation.z >= maxHorizontalMovementValue) {
				currentRotation.z = maxHorizontalMovementValue;

				ChooseNewMovementValue();
				moveForward = false;
			}
		} else {
			currentRotation.z -= currentIncreaseMovementValue * Time.deltaTime;

			if (currentRotation.z <= minHorizontalMovementValue) {
				currentRotation.z = minHorizontalMovementValue;

				ChooseNewMovementValue();
				moveForward = true;
			}
		}

		transform.localEulerAngles = currentRotation;
	}

	private void HandleScale() {
		currentScale = transform.localScale;

		// scaleUp starts false while x already sits at the lower bound, so the first frame clamps
		// x back to that bound and switches to growing.
		if (scaleUp) {
			currentScale.x += currentIncreaseScaleValue * Time.deltaTime;

			if (currentScale.x >= maxHorizontalScaleValue) {
				currentScale.x = maxHorizontalScaleValue;

				ChooseNewScaleValue();
				scaleUp = false;
			}
		} else {
			currentScale.x -= currentIncreaseScaleValue * Time.deltaTime;

			if (currentScale.x <= minHorizontalScaleValue) {
				currentScale.x = minHorizontalScaleValue;

				ChooseNewScaleValue();
				scaleUp = true;
			}
		}

		transform.localScale = currentScale;
	}
}
