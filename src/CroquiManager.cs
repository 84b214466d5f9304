/*
 * Lets the user draw roads on three tilemaps with one finger and place item prefabs chosen from a
 * palette. QualItem maps the pressed button's sprite name to a tile and a tipotile mode: 0 for
 * crossings and curves on tmapCruz, 1 to 3 for lanes, 4 for items. Update draws only while all
 * four flip menus are closed. It sends mode 4 to the empty item path and every other mode to
 * DesenhaVias. DesenhaVias uses DefineOrientacao to pick horizontal or vertical and to reject
 * strokes that are too slow or too fast. A double tap opens the edit panel of the item under the
 * finger.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CroquiManager : MonoBehaviour {
    Touch touch;
    /// <summary>
    /// Update reads entries 0 to 3, so at least four active objects tagged "FlipMenus" must be
    /// found in Start.
    /// </summary>
    GameObject[] FlipBottomMenus;

    public GameObject ItemSpawn;
    public GameObject ItemSpawnText;
    
    public Slider sliderFaixa; 

    public Tile[] alltiles;
    public Sprite[] allitens;

    public Tilemap tmapCruz;
    public Tilemap tmapH;
    public Tilemap tmapV;

    public Tile tile;
    public Tile tilebranco;

    public Sprite item;

	/// <summary>
	/// Drawing mode set by QualItem: 0 for a crossing, 1 to 3 for the lane count, 4 for item
	/// placement. It starts at 0.
	/// </summary>
	int tipotile;

    private RaycastHit hit;
    private Ray ray;

    bool IsHoriz = true;
    bool Okveldesenho = true;
    private bool colidiu;
    bool ativaarea;
  

  	void Start () {
        FlipBottomMenus = GameObject.FindGameObjectsWithTag ("FlipMenus");

        string teste = alltiles [0].name;

    }


	void Update () {
        SelectItem();
        // True only when none of the four menus has flip set, so touches made while a menu is open
        // draw nothing.
        ativaarea = !(FlipBottomMenus [0].GetComponent<Animator> ().GetBool ("flip") ||
        FlipBottomMenus [1].GetComponent<Animator> ().GetBool ("flip") ||
        FlipBottomMenus [2].GetComponent<Animator> ().GetBool ("flip") ||
        FlipBottomMenus [3].GetComponent<Animator> ().GetBool ("flip"));


        if (ativaarea) {
			if (tipotile != 4) {
				DesenhaVias ();
			} else {
				DesenhaItens (); 
			}
		}



	}

    void DesenhaItens () {

      
    }
 

    void SelectItem () {
        // A double tap raycasts up to 100 units and opens the "Display" panel under the hit
        // collider's parent. The collider sits on an item's ItemDraw child, so that parent is the
        // item root holding Display.
        if (Input.touchCount > 0 && Input.GetTouch(0).tapCount == 2) {
            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
            Debug.DrawRay(ray.origin, ray.direction * 100, Color.blue);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100)) {
                GameObject itemcolidido = hit.transform.gameObject;
                GameObject objetoparent = itemcolidido.transform.parent.gameObject;
                objetoparent.transform.Find("Display").gameObject.SetActive(true);




                colidiu = true;
                Debug.Log("colidiu");
            } else {
                Debug.Log("nao colidiu");
                colidiu = false;
            }

        }
    }


	void DesenhaVias () {

		
		if (Input.touchCount == 1) {
			if (Input.GetTouch (0).phase == TouchPhase.Moved) {
				touch = Input.GetTouch (0);
				ray = Camera.main.ScreenPointToRay (touch.position);

				// Intersects the touch ray with the plane z = 0. For a camera at z -10 looking
				// along +z, the distance is 10 and the point lands at z 0.
				Vector3 posiTouch = ray.GetPoint (-ray.origin.z / ray.direction.z);

				// The ±20 bounds below test tmapH's cell only.
				Vector3Int tPosh = tmapH.WorldToCell (posiTouch);
				Vector3Int tPosv = tmapV.WorldToCell (posiTouch);
				Vector3Int tPosc = tmapCruz.WorldToCell (posiTouch);

				// Runs before the checks, so IsHoriz and Okveldesenho reflect this frame's finger
				// movement.
				DefineOrientacao ();

                if (tPosh.x <= 20 && tPosh.x >= -20 && tPosh.y <= 20 && tPosh.y >= -20) {
                    // Draws only into a cell that is empty in all three maps, so dragging over an
                    // existing road leaves that road as it is.
                    if (!tmapH.HasTile(tPosh) && !tmapV.HasTile(tPosv) && !tmapCruz.HasTile(tPosc) && Okveldesenho) {
                        if (tipotile == 1 || tipotile == 2 || tipotile == 3) {
                            if (IsHoriz) {
                                // This cell's tile is lifted half a cell a lane beyond the first
                                // (anchor y 0.5, 1.0, 1.5) to span its extra cells. The map's
                                // tileAnchor would move every road drawn before.
                                tmapH.SetTile(tPosh, tile);
                                // SetTile applies the tile's own matrix, so the offset must be set
                                // after it.
                                tmapH.SetTransformMatrix(tPosh, Matrix4x4.Translate(new Vector3(0, 0.5f * (tipotile - 1), 0)));

                                // Filler cells: for 2 lanes, y+1 gets tilebranco; for 3 lanes, y+2
                                // and y+1 do. They are written without the emptiness check, so
                                // they replace any tile already there.
                                if (tipotile != 1) {
                                    tmapH.SetTile(new Vector3Int(tPosh.x, tPosh.y + tipotile - 1, 0), tilebranco);
                                }
                                if (tipotile == 3) {
                                    tmapH.SetTile(new Vector3Int(tPosh.x, tPosh.y + tipotile - 2, 0), tilebranco);
                                }


                            } else {
                                // Same steps as the horizontal case, but on tmapV. The offset and
                                // the filler cells still run along +y in cell coordinates.
                                tmapV.SetTile(tPosv, tile);
                                tmapV.SetTransformMatrix(tPosv, Matrix4x4.Translate(new Vector3(0, 0.5f * (tipotile - 1), 0)));
                                if (tipotile != 1) {
                                    tmapV.SetTile(new Vector3Int(tPosv.x, tPosv.y + tipotile - 1, 0), tilebranco);
                                }
                                if (tipotile == 3) {
                                    tmapV.SetTile(new Vector3Int(tPosv.x, tPosv.y + tipotile - 2, 0), tilebranco);
                                }

                            }



                        }

                        // Crossings and curves take a single cell on tmapCruz, with no offset and
                        // no filler cells.
                        if (tipotile == 0) {
                            tmapCruz.SetTile(tPosc, tile);
                        }

                    }
                }

			}
		}
	}

	void DefineOrientacao () {
		float deltatempox = touch.deltaPosition.x;
		float deltatempoy = touch.deltaPosition.y;

		// Starts as horizontal with drawing allowed, until a test below says otherwise.
		bool ishoriz = true;
		Okveldesenho = true;

		// Absolute values of the per-frame movement on each axis.
		if (touch.deltaPosition.x <= 0)
			deltatempox = -touch.deltaPosition.x;
		if (touch.deltaPosition.y <= 0)
			deltatempoy = -touch.deltaPosition.y;

		// A tie counts as horizontal.
		if (deltatempox < deltatempoy) {
			ishoriz = false;
		}

		// Both tests divide by fieldOfView/60. A stroke is accepted only when its larger axis
		// moves 5 to 9 pixels per frame at a field of view of 60, or 2.5 to 4.5 pixels at 30.
		if (deltatempox / (Camera.main.fieldOfView/60) < 5 && deltatempoy / (Camera.main.fieldOfView/60) < 5) 
            Okveldesenho = false;

        if ((deltatempox / (Camera.main.fieldOfView / 60) > 9)  || (deltatempoy / (Camera.main.fieldOfView / 60) > 9))
            Okveldesenho = false;
        IsHoriz = ishoriz;
	}


    public void CriarTexto(){
        // Spawns a text item under this object and gives its ItemDraw a 5 × 2 × 0.2 box collider,
        // moved 0.3 toward −z. The raycasts in SelectItem and AcoesdoPainel need a collider to
        // hit.
        GameObject texto = Instantiate(ItemSpawnText, transform);
        texto.transform.Find("ItemDraw").gameObject.AddComponent<BoxCollider>();

        texto.transform.Find("ItemDraw").gameObject.GetComponent<BoxCollider>().center = texto.transform.Find("ItemDraw").gameObject.GetComponent<BoxCollider>().center + new Vector3(0, 0, -0.3f);
        texto.transform.Find("ItemDraw").gameObject.GetComponent<BoxCollider>().size = new Vector3(5, 2, 0.2f);

    }

    public void QualItem (GameObject itemclick) {
		string itemseleted = itemclick.GetComponent<Image> ().sprite.name;

		// Hides every active edit panel, found through the "UIEditItem" tag that
		// AcoesdoPainel.Start sets. Panels already hidden are not returned by the tag search and
		// need no change.
		GameObject[] Paineisobj = GameObject.FindGameObjectsWithTag ("UIEditItem");
		for (int i = 0; i < Paineisobj.Length; i++) {
			Paineisobj [i].gameObject.SetActive (false);
		}



		for (int i = 0; i < alltiles.Length; i++) {
			if (itemseleted == alltiles [i].name) {
				// Each tile name is cut to its first six characters, so every tile name must be at
				// least six characters long or Substring throws, the "curva" test included. A name
				// with none of these prefixes changes tile but keeps the previous tipotile.
				if (alltiles [i].name.Substring (0, 6) == "pista1")
					tipotile = 1;

				if (alltiles [i].name.Substring (0, 6) == "pista2"){
					tipotile = 2;
				}

				if (alltiles [i].name.Substring (0, 6) == "pista3"){
					tipotile  = 3;
				}

				if (alltiles [i].name.Substring (0, 6) == "cruzam" || alltiles [i].name.Substring (0, 6) == "entron" || alltiles [i].name.Substring(0,5) == "curva") {
					tipotile = 0;
				}


				tile = alltiles [i];
			}
		}

		// A name found among the items switches to mode 4, which stops road drawing. Each click
		// then spawns one item with the chosen sprite.
		for (int i = 0; i < allitens.Length; i++) {
			if (itemseleted == allitens [i].name) {
				tipotile = 4;
				item = allitens [i];
                GameObject itemnogrid = Instantiate(ItemSpawn, transform);
                itemnogrid.transform.Find("ItemDraw").GetComponent<SpriteRenderer>().sprite = item;

                if (itemseleted == "axis")
                {
                    // The "axis" sprite gets two thin capsules: the first along the default Y
                    // axis, the second set to direction 0, the X axis, giving a cross-shaped hit
                    // area.
                    itemnogrid.transform.Find("ItemDraw").gameObject.AddComponent<CapsuleCollider>();
                    itemnogrid.transform.Find("ItemDraw").gameObject.GetComponent<CapsuleCollider>().radius = 0.1f;

                    itemnogrid.transform.Find("ItemDraw").gameObject.AddComponent<CapsuleCollider>();
                    CapsuleCollider[] capsulas = itemnogrid.transform.Find("ItemDraw").gameObject.GetComponents<CapsuleCollider>();
                    capsulas[1].radius = 0.1f;
                    capsulas[1].direction = 0;
                   

                }
                else {
                    // Every other item gets a box collider shifted 0.3 toward −z.
                    itemnogrid.transform.Find("ItemDraw").gameObject.AddComponent<BoxCollider>();

                    itemnogrid.transform.Find("ItemDraw").gameObject.GetComponent<BoxCollider>().center = itemnogrid.transform.Find("ItemDraw").gameObject.GetComponent<BoxCollider>().center + new Vector3(0, 0, -0.3f);
                }



            

            }
		}

        // Closes any open flip menu, which lets ativaarea in Update become true again.
        for (int i = 0; i < FlipBottomMenus.Length; i++) {
            if (FlipBottomMenus [i].GetComponent<Animator> ().GetBool ("flip")) {
                FlipBottomMenus [i].GetComponent<Animator> ().SetBool ("flip", false); 
            }
        }
	}
    public void CarregaCena(string nomecena) {
        // Loads the named scene, replacing the current one.
        Application.LoadLevel(nomecena);

    }
}
