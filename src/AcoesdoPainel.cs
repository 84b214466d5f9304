/*
 * Drives one placed item's edit panel. Each frame it applies the rotation and scale sliders to the
 * "ItemDraw" child and, while the "Display" panel is shown, drags the whole item with the mouse.
 * Start records the child's starting scale and tags the panel "UIEditItem", so
 * CroquiManager.QualItem can hide it. Btn_OK only hides the panel. Btn_Cancel destroys the item
 * and, for vehicle sprites, lowers the moveitem counter on the assigned camera.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// classe para utilizada no painel de edição dos itens
/// </summary>
public class AcoesdoPainel : MonoBehaviour {

    private float sliderotvalue;
    private float slidescalevalue;

    /// <summary>
    /// Scale of ItemDraw at Start. The scale slider multiplies these values, so a slider value of 2
    /// on a base of 0.5 gives 1.
    /// </summary>
    private float localscalex;
    private float localscaley;
    private bool colidiu;
    private bool flipx;


    private GameObject itemsprite;
    private string tipoItem;
    public GameObject cameramain;

    /// <summary>
    /// Last mouse sample while dragging, or -1 when there is none; position1 holds the current
    /// sample.
    /// </summary>
    float position2x;
    float position1x;

    float position2y;
    float position1y;


    void Start () {
		itemsprite =  transform.Find("ItemDraw").gameObject;
		// The sprite's name, which Btn_Cancel compares against the vehicle names; a text item has
		// no sprite.
		tipoItem = itemsprite.GetComponent<SpriteRenderer> ().sprite?.name;	
        localscalex = itemsprite.transform.localScale.x;
        localscaley = itemsprite.transform.localScale.y;

        GameObject displayportoggleUI = transform.Find("Display").gameObject;
        displayportoggleUI.tag = "UIEditItem";
	}
	
	void Update () {
        VerificaSeHaColisao();
        sliderotvalue = transform.Find ("Display/PanelButtonsEdit/SliderRotation").gameObject.GetComponent<Slider>().value;
        slidescalevalue = transform.Find ("Display/PanelButtonsEdit/SliderScale").gameObject.GetComponent<Slider>().value;

        // Each frame covers a 10 × deltaTime share of the gap to the slider targets, about a sixth
        // per frame at 60 fps, so changes ease in instead of jumping.
        itemsprite.transform.eulerAngles = Vector3.Lerp (itemsprite.transform.eulerAngles, new Vector3 (0, 0, sliderotvalue), 10 * Time.deltaTime);
        itemsprite.transform.localScale = Vector3.Lerp (itemsprite.transform.localScale, new Vector3 (slidescalevalue * localscalex, slidescalevalue * localscaley, 1), Time.deltaTime * 10);




        if (transform.Find ("Display").gameObject.activeSelf) {
            if (Input.GetMouseButton(0)&&colidiu) {
                if (position2x == -1 && position2y == -1) {
                    position2x = Input.mousePosition.x;
                    position2y = Input.mousePosition.y;
                } else {
                    position1x = Input.mousePosition.x;
                    position1y = Input.mousePosition.y;

                    // Pixel movement is scaled by fieldOfView/6000. At a field of view of 60, a
                    // 100-pixel drag moves the item 1 unit, and wider views move it further.
                    transform.Translate ((position1x - position2x) * Camera.main.fieldOfView/6000, (position1y - position2y)* Camera.main.fieldOfView / 6000, 0);

                    position2x = Input.mousePosition.x;
                    position2y = Input.mousePosition.y;
                }
            } else {
                position2x = position2y = -1;
            }
        }


    }

    void VerificaSeHaColisao() {

        // colidiu records whether the last press hit any collider within 100 units, not only this
        // item's. Update reads it to allow dragging.
        if (Input.GetMouseButtonDown(0)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(ray.origin, ray.direction * 100, Color.blue);

            if (Physics.Raycast(ray,100)) {
                colidiu = true;
            } else {
                colidiu = false;
            }

        }
    }

    public void FlipX(){
        // Toggles from the flipx field, not from the renderer, so the field and the renderer must
        // start in step.
        itemsprite.GetComponent<SpriteRenderer> ().flipX = !flipx;
        flipx = !flipx;
    }

    public void Btn_OK() {
        transform.Find ("Display").gameObject.SetActive (false);
    }

    public void Btn_Cancel(){
		// The counter is never taken below zero.
		if (tipoItem == "carrosup" || tipoItem == "carrolat" || tipoItem == "bike" || tipoItem == "buslateral" || tipoItem == "bussup" || tipoItem == "motolat") {
			if (cameramain.GetComponent<moveitem> ().contadordeV > 0) {
				cameramain.GetComponent<moveitem> ().contadordeV--;
			}

		}
        Destroy(gameObject);
    }
}
