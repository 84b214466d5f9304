/*
 * Writes the slider's value into this object's Text each frame, cut to at most four characters
 * without rounding, so 2.3456 shows as 2.34.
 */
using UnityEngine;
using UnityEngine.UI;

public class LabelLarguraFaixa : MonoBehaviour {


    public Slider sliderfaixa;




    void Start()
    {




    }

    void Update () 
    {
        string valor = sliderfaixa.value.ToString();
        GetComponent<Text>().text = valor.Length > 4 ? valor.Substring(0,4) : valor;
    }

}
