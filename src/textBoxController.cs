using UnityEngine;
using UnityEngine.UI;

public class textBoxController : MonoBehaviour {

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void enableText (Text text)
    {
        text.enabled = true;
    }

    /// <summary>
    /// Clearing before hiding means that a later enableText shows an empty box.
    /// </summary>
    public void disableText (Text text)
    {
        text.text = string.Empty;
        text.enabled = false;
    }

}
