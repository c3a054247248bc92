using UnityEngine;
using EasyMobile;
using ArabicSupport;

/// <summary>
/// It has no behaviour: Start and Update are empty.
/// </summary>
public class CodeGen : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
