using UnityEngine;
using GaltaRio.ToolBox.UI;

public class UIColorEffectTest : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    
    }

    public UILabel Label;
    public Color Color;

    // Update is called once per frame
    void Update()
    {
        // The color is applied every frame, so inspector edits to Color show up live.
        Label.SetColorAndPropagate(Color);
    }
}
