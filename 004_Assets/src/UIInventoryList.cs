using AcierProtocol;
using Assets.Scripts.UI.Utils;
using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so this component defines no behaviour.
/// </summary>
public class UIInventoryList : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
