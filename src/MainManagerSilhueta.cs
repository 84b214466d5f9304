/*
 * Records injuries on a set of body silhouettes. NextButton and PrevButton slide the Silhuetas
 * container in steps of 7 units between x -21 and 21. Its current x selects which of seven
 * silhouettes receives a click and which counter numbers it. While the RotDirPainelSil component
 * on this object is enabled, each click that hits a collider places a diagram prefab of the
 * selected type. Its label goes in a column and its marker goes where the user clicked, joined by
 * a line kept current every frame. UndoLesao removes the most recent diagram.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainManagerSilhueta : MonoBehaviour {

    public GameObject Silhuetas;

    public GameObject DiagPCdir;
    public GameObject DiagPCesq;
    public GameObject DiagPIdir;
    public GameObject DiagPIesq;
    public GameObject DiagCCdir;

    public GameObject BtnArmaDeFogo;
    public GameObject BtnArmaBranca;
    public GameObject BtnMadeira;

    public Dropdown EntSai;

    /// <summary>
    /// Counts per button type (numLpi, numLpc, numLc), their sum in numTotalL, and numTotalLS1 to
    /// LS7 per silhouette. The per-silhouette counts also choose each label's slot.
    /// </summary>
    public int numLpc;
    public int numLpi;
    public int numLc;
    public int numTotalLS1;
    public int numTotalL;
    public int numTotalLS2;
    public int numTotalLS3;
    public int numTotalLS4;
    public int numTotalLS5;
    public int numTotalLS6;
    public int numTotalLS7;

    int undoindex;

    /// <summary>
    /// Every placed diagram, in order of placement. UndoLesao removes from the end, and Update
    /// redraws the line of each entry.
    /// </summary>
    List<GameObject> ListaLesoes;
    List<Vector3> ListaPosLineR;



    /// <summary>
    /// The Click methods keep exactly one of these true, and Start selects the Af button.
    /// </summary>
    bool IsActiveBtnAf;
    bool IsActiveBtnAb;
    bool IsActiveBtnMad;

    private Ray ray;
    private RaycastHit hit;

    GameObject Silhueta;
    GameObject prefDiag;


    void Start () 
    {
        ListaLesoes = new List<GameObject>();
        numLpc = numLpi = numLc = 0;
        numTotalLS1 = numTotalLS2 = numTotalLS3 = numTotalLS4  = numTotalLS5 = numTotalLS6 = numTotalLS7 = 0;
        IsActiveBtnAf = true;
        BtnArmaDeFogo.GetComponent<Image>().CrossFadeAlpha(1, 0.5f, false);
        BtnArmaBranca.GetComponent<Image>().CrossFadeAlpha(0.4f, 0.5f, false);
        BtnMadeira.GetComponent<Image>().CrossFadeAlpha(0.4f, 0.5f, false);
    }
	

	void Update () 
    {
        if (GetComponent<RotDirPainelSil>().enabled)
        {
           
            if (Input.GetMouseButtonDown(0))
            {
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // Any collider hit by the ray, at any distance, counts as a click on the
                // silhouette.
                if (Physics.Raycast(ray))
                {
                    int auxens = 0;

                    // The exact float comparisons hold as long as the container starts on one of
                    // these x values, since the buttons move it only in whole steps of 7. auxens
                    // takes the counter's value before the increment, so a silhouette's first
                    // injury gets slot 0.
                    if (Silhuetas.transform.position.x == -7.0f)
                    {
                        Silhueta = Silhuetas.transform.Find("SilhuetaFF").gameObject;
                        auxens = numTotalLS1++;
                    }
                    if (Silhuetas.transform.position.x == -14.0f)
                    {
                        Silhueta = Silhuetas.transform.Find("SilhuetaFLD").gameObject;
                        auxens = numTotalLS2++;
                    }
                    if (Silhuetas.transform.position.x == -21.0f)
                    {
                        Silhueta = Silhuetas.transform.Find("SilhuetaFLE").gameObject;
                        auxens = numTotalLS3++;
                    }
                    if (Silhuetas.transform.position.x == 7.0f)
                    {
                        Silhueta = Silhuetas.transform.Find("SilhuetaMP").gameObject;
                        auxens = numTotalLS4++;
                    }
                    if (Silhuetas.transform.position.x == 14.0f)
                    {
                        Silhueta = Silhuetas.transform.Find("SilhuetaMLD").gameObject;
                        auxens = numTotalLS5++;
                    }
                    if (Silhuetas.transform.position.x == 21.0f)
                    {
                        Silhueta = Silhuetas.transform.Find("SilhuetaMLE").gameObject;
                        auxens = numTotalLS6++;
                    }
                    if (Silhuetas.transform.position.x == 0.0f)
                    {
                        Silhueta = Silhuetas.transform.Find("SilhuetaMF").gameObject;
                        auxens = numTotalLS7++;
                    }





                    // Only one flag is true at a time, so exactly one prefab is created per click.
                    if (IsActiveBtnAb == true)
                    {
                        numLpi++;
                        prefDiag = Instantiate(DiagPIdir, Silhueta.transform);
                    }
                    if (IsActiveBtnAf == true)
                    {
                        numLpc++;
                        prefDiag = Instantiate(DiagPCdir, Silhueta.transform);
                    }
                    if (IsActiveBtnMad == true)
                    {
                        numLc++;
                        prefDiag = Instantiate(DiagCCdir, Silhueta.transform);
                    }

                    // Labels stack upward in steps of 0.3 from y -3: slots 0 to 9 sit at x 1 and
                    // slots from 10 on at x -3, so slot 12 sits at (-3, -2.4).
                    if (auxens >= 10) { prefDiag.transform.position = new Vector3(-3, -3 + 0.3f * (auxens - 10), -0.01f); }
                    else { prefDiag.transform.position = new Vector3(1, -3 + 0.3f * (auxens), -0.01f); }

                    // Puts the marker at the click's world point, with z forced to 0 by
                    // subtracting that point's own z.
                    prefDiag.transform.Find("formato").gameObject.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) - (new Vector3(0.0f, 0.0f, Camera.main.ScreenToWorldPoint(Input.mousePosition).z));
                    // Appends the dropdown's selected option text to the label text the prefab
                    // already holds.
                    prefDiag.transform.Find("diagrama").gameObject.GetComponent<TextMesh>().text = prefDiag.transform.Find("diagrama").gameObject.GetComponent<TextMesh>().text + EntSai.options[EntSai.value].text;


                    prefDiag.transform.Find("diagrama").gameObject.GetComponent<LineRenderer>().SetPosition(0, prefDiag.transform.Find("diagrama").transform.position);
                    prefDiag.transform.Find("diagrama").gameObject.GetComponent<LineRenderer>().SetPosition(1, prefDiag.transform.Find("formato").transform.position);
                    numTotalL = numLc + numLpc+numLpi;
                    ListaLesoes.Add(prefDiag);

                }
            }
        }

        // Both line ends are reset each frame for every diagram, so the lines follow their objects
        // when the silhouettes slide.
        for (int i = 0; i < ListaLesoes.Count; i++)
        {
            ListaLesoes[i].transform.Find("diagrama").gameObject.GetComponent<LineRenderer>().SetPosition(0, ListaLesoes[i].transform.Find("diagrama").transform.position);
            ListaLesoes[i].transform.Find("diagrama").gameObject.GetComponent<LineRenderer>().SetPosition(1, ListaLesoes[i].transform.Find("formato").transform.position);
        }
    }

 
    public void NextButton()
    {
        // Stops at x -21, and PrevButton stops at 21, which keeps x on the seven positions tested
        // in Update.
        if (Silhuetas.transform.position.x > -21.0f)
            Silhuetas.transform.Translate(new Vector3(-7.0f, 0, 0));
    }

    public void PrevButton()
    {
        if (Silhuetas.transform.position.x < 21.0f)
            Silhuetas.transform.Translate(new Vector3(7.0f, 0, 0));
    }

    public void ClickArmadeFogo()
    {
        BtnArmaDeFogo.GetComponent<Image>().CrossFadeAlpha(1, 0.5f, false);
        BtnArmaBranca.GetComponent<Image>().CrossFadeAlpha(0.4f, 0.5f, false);
        BtnMadeira.GetComponent<Image>().CrossFadeAlpha(0.4f, 0.5f, false);
        IsActiveBtnAb = false;
        IsActiveBtnAf = true;
        IsActiveBtnMad = false;

    }

    public void ClickArmaBranca()
    {
        BtnArmaDeFogo.GetComponent<Image>().CrossFadeAlpha(0.4f, 0.5f, false);
        BtnArmaBranca.GetComponent<Image>().CrossFadeAlpha(1, 0.5f, false);
        BtnMadeira.GetComponent<Image>().CrossFadeAlpha(0.4f, 0.5f, false);
        IsActiveBtnAb = true;
        IsActiveBtnAf = false;
        IsActiveBtnMad = false;
    }

    public void ClickMadeira()
    {
        BtnArmaDeFogo.GetComponent<Image>().CrossFadeAlpha(0.4f, 0.5f, false);
        BtnArmaBranca.GetComponent<Image>().CrossFadeAlpha(0.4f, 0.5f, false);
        BtnMadeira.GetComponent<Image>().CrossFadeAlpha(1, 0.5f, false);
        IsActiveBtnAb = false;
        IsActiveBtnAf = false;
        IsActiveBtnMad = true;
    }

    public void CarregaCena(string nomecena)
    {
        Application.LoadLevel(nomecena);

    }

    public void UndoLesao()
    {
        if (ListaLesoes.Count == 0)
            return;
        undoindex = ListaLesoes.Count - 1;
        // Only the object and its list entry are removed. The counters keep their values, so the
        // next diagram on that silhouette takes the next slot.
        Destroy(ListaLesoes[undoindex]);
        ListaLesoes.RemoveAt(undoindex);
    }


}
