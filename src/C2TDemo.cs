/*
 * Fills an input field from an optional CSV asset at start, and on Generate turns the field's text
 * into generated code named SampleTable, shown in the output field.
 */
using UnityEngine;
using UnityEngine.UI;

public class C2TDemo : MonoBehaviour
{
    public TextAsset csv;
    public InputField input;
    public Text output;

    public void Start()
    {
        input.text = string.Empty;
        output.text = string.Empty;

        if (csv != null)
            input.text = csv.text;
    }

    public void Generate()
    {
        // Empty input leaves the output untouched.
        if (string.IsNullOrEmpty(input.text))
            return;

        var code = TableCodeGen.Generate(input.text, "SampleTable");
        output.text = code;
    }
}
