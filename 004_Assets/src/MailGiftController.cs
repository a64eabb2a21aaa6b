/*
 * Empty Start and Update hooks; the component performs no work.
 */
using UnityEngine;

public class MailGiftController : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
