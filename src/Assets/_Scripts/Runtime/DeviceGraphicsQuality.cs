using UnityEngine;

// Device quality singleton; holds the device debug info display that MenuManager hides at start
public class DeviceGraphicsQuality : MonoBehaviour
{
    private static DeviceGraphicsQuality s_instance = null;
    public static DeviceGraphicsQuality Instance
    {
        get
        {
            return s_instance;
        }
    }

    public MonoBehaviour m_pDeviceDebugInfo;

    void Awake()
    {
        // The last instance to wake replaces any earlier one; Instance stays null until some Awake
        // has run.
        s_instance = this;
    }
}
