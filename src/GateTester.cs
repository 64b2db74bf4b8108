/*
 * Test driver: each Space press restores Gate and sets its level to a counter that starts at 0 and
 * rises by one.
 */
using UnityEngine;

public class GateTester : MonoBehaviour
{
    public GateBlock Gate;

    private int gateNumber = 0;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            UpGateNumber();
        }
    }

    private void UpGateNumber()
    {
        Gate.Restore();
        Gate.SetLevel(gateNumber);

        gateNumber++;
    }
}
