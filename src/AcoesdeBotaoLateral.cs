/*
 * Handles the side-panel buttons: four flip menus that open one at a time, two slide menus that
 * toggle, clearing every tilemap, saving a screenshot and quitting. Start collects the menus and
 * tilemaps by tag once, and each public method depends on those arrays. The flip methods read each
 * Animator's own "flip" bool to decide the new state, so the flip fields only mirror what was last
 * written.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public class AcoesdeBotaoLateral : MonoBehaviour {


    /// <summary>
    /// Filled in Start from the "FlipMenus" tag, which finds only active objects; the methods below
    /// address entries 0 to 3 by index, so at least four must be active when Start runs.
    /// </summary>
    GameObject[] menu;
    GameObject[] slidemenus;
    GameObject[] tilemaps;

    bool flip = false;
    bool flip2 = false;
    bool flip3 = false;
    bool flip4 = false;

    /// <summary>
    /// Value the next slide call sends: it starts true, so the first press sets "slide" to true and
    /// the next press sets it to false.
    /// </summary>
    bool slide1 = true;
    bool slide2 = true;


    void Start () {
    


        menu = GameObject.FindGameObjectsWithTag ("FlipMenus");
        slidemenus = GameObject.FindGameObjectsWithTag ("SlideMenus");
        tilemaps = GameObject.FindGameObjectsWithTag ("TileMaps");
    }


    void Update () {
	
	}
	
	public void AbrirPainelPlacas () {

		// The new state is the opposite of what menu 1's Animator holds now. The other three menus
		// are then forced closed, so at most one menu stays flipped. The three methods below
		// follow the same pattern for their own menu.
		flip = !menu [1].GetComponent<Animator> ().GetBool ("flip");
		menu [1].GetComponent<Animator> ().SetBool ("flip", flip);

		flip2 = false;
		flip3 = false;
		flip4 = false;
		menu [0].GetComponent<Animator> ().SetBool ("flip", false);
		menu [2].GetComponent<Animator> ().SetBool ("flip", false);
		menu [3].GetComponent<Animator> ().SetBool ("flip", false);
	}

	public void AbrirPainelPistas () {

		flip2 = !menu [0].GetComponent<Animator> ().GetBool ("flip");
		menu [0].GetComponent<Animator> ().SetBool ("flip", flip2);

		flip = false;
		flip3 = false;
		flip4 = false;
		menu [1].GetComponent<Animator> ().SetBool ("flip", false);
		menu [2].GetComponent<Animator> ().SetBool ("flip", false);
		menu [3].GetComponent<Animator> ().SetBool ("flip", false);
	}	

	public void AbrirPainelCruz () {
		flip3 = !menu [2].GetComponent<Animator> ().GetBool ("flip");
		menu [2].GetComponent<Animator> ().SetBool ("flip", flip3);

		flip = false;
		flip2 = false;
		flip4 = false;
		menu [0].GetComponent<Animator> ().SetBool ("flip", false);
		menu [1].GetComponent<Animator> ().SetBool ("flip", false);
		menu [3].GetComponent<Animator> ().SetBool ("flip", false);
	}	

	public void AbrirPainelVeiculos () {
		flip4 = !menu [3].GetComponent<Animator> ().GetBool ("flip");
		menu [3].GetComponent<Animator> ().SetBool ("flip", flip4);


		flip = false;
		flip2 = false;
		flip3 = false;
		menu [0].GetComponent<Animator> ().SetBool ("flip", false);
		menu [1].GetComponent<Animator> ().SetBool ("flip", false);
		menu [2].GetComponent<Animator> ().SetBool ("flip", false);

	}

	public void SlideEdit () {

		slidemenus [1].GetComponent<Animator> ().SetBool ("slide", slide2);
		slide2 = !slide2;

	}

	public void SlideConfig () {

		slidemenus [0].GetComponent<Animator> ().SetBool ("slide", slide1);
		slide1 = !slide1;

	}

	public void Sair () {
		Application.Quit ();

	}

	public void ApagarTudo () {
		// ACESSA TODOS TILEMAPS PARA LIMPAR 
		for (int i = 0; i < tilemaps.Length; i++) {
			// Each object tagged "TileMaps" when Start ran must carry a Tilemap component. Objects
			// added or tagged later are not in the array.
			tilemaps [i].GetComponent<Tilemap> ().ClearAllTiles ();
		}

	}

	public void SalvarCroqui () {
		// SALVA CAPTURA DE SCREEN VIA API NATIVA
		// Without the colon, which file names on desktop systems may not hold.
		string hora = System.DateTime.Now.ToShortTimeString ().Replace (":", "-");
		// A time shown as 14:05 gives Croqui_14-05.png. The format follows the current culture,
		// and two saves in the same minute get the same name.
		string nomearquivo = "Croqui_" + hora + ".png";

		ScreenCapture.CaptureScreenshot (nomearquivo);

	
	}

	public void Selecionar () {

	}

	/// <summary>
	/// Coroutine that waits three seconds of scaled game time and then logs. It has an effect only
	/// when started with StartCoroutine.
	/// </summary>
	IEnumerator Espera3sec () {


		yield return new WaitForSeconds (3f);

		Debug.Log ("esperou 3 sec dentro");

	}
}
