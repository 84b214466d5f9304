/*
 * Pans and zooms this object from touch input. A ten-finger drag pans using the first touch. Two
 * fingers pan and also pinch-zoom by changing the main camera's field of view. The object also
 * holds contadordeV, which AcoesdoPainel.Btn_Cancel lowers.
 */
using UnityEngine;
using UnityEngine.UI;

public class moveitem : MonoBehaviour {
	Touch[] touches ;
    RaycastHit casthit;
    public string texto;


	float distanciaatual, distanciaantes;
	float position2x;
	float position1x;

	float position2y;
	float position1y;


	/// <summary>
	/// Lowered by AcoesdoPainel.Btn_Cancel, which never takes it below zero.
	/// </summary>
	public int contadordeV = 0;



	
	void Start () {

	}
	
	void Update () {
		touches = Input.touches;
		// -1 marks that there is no previous sample: the first ten-finger frame only records it.
		if (Input.touchCount != 10) position2x = position2y = -1;
		if (Input.touchCount == 10)
        {
			if (position2x == -1 && position2y == -1)
            {
				position2x = touches [0].position.x;
				position2y = touches [0].position.y;

			}
            else
            {
				position1x = touches [0].position.x;
				position1y = touches [0].position.y;

				// Moves opposite to the finger (previous sample minus current), scaled by
				// fieldOfView/6000 as in AcoesdoPainel.
				gameObject.transform.Translate ((position2x - position1x) * Camera.main.fieldOfView/6000, (position2y - position1y) * Camera.main.fieldOfView/6000, 0);

				position2x = touches [0].position.x;
				position2y = touches [0].position.y;

			}
		}

        else if(Input.touchCount == 2)
        {

            distanciaatual = Vector2.Distance(touches[0].position, touches[1].position);

            if ((touches[0].phase == TouchPhase.Moved) || (touches[1].phase == TouchPhase.Moved))
            {

                // When the fingers close by more than 10 pixels since the last two-finger frame,
                // the field of view moves 3% of the way to 120, so 60 becomes 61.8. Spreading them
                // moves it toward 10 instead.
                if ((distanciaatual < distanciaantes) && ((distanciaatual - distanciaantes) < -10))
                {
                    Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 120, 0.03f);
                }
                else if ((distanciaatual > distanciaantes) && ((distanciaatual - distanciaantes) > 10))
                {
                    Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 10, 0.03f);
                }

            }
            // Kept across gestures, so the first frame of a new pinch is compared with the
            // distance where the last pinch ended.
            distanciaantes = distanciaatual;

            // Two-finger pan moves opposite to the first touch's delta, with the same
            // fieldOfView/6000 scale.
            gameObject.transform.Translate(-touches[0].deltaPosition.x * Camera.main.fieldOfView / 6000, -touches[0].deltaPosition.y * Camera.main.fieldOfView / 6000, 0);
        }

	}
}
