using AsPerSpec;

using UnityEngine;
using UnityEngine.UI;

public class ButtonControl : MonoBehaviour {

	public ButtonControl nextDigit;//Reference to the next digit

	public Toggle first;//Indicator that digit is on the first step
	public Toggle last;//Indicator that digit is on the last step

	private CarouselRotator rotator;






	private void Start() {

		this.rotator = (base.gameObject.GetComponent(typeof(CarouselRotator)) as CarouselRotator);

	}



	public void Move(bool forward) {

		if (this.nextDigit != null) {

			if (forward) {

				// The carry goes out before this digit steps, so last and first still show the
				// position this digit is leaving.
				if (this.last.isOn) {

					this.nextDigit.Move(true);

				}

			}
			else {

				if (this.first.isOn) {

					this.nextDigit.Move(false);

				}

			}

		}

		this.rotator.Step(forward);

	}



}
