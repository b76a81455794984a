using UnityEngine;

namespace Vuforia
{
/// <summary>
/// This behaviour can be used to activate hide the regions on screen
/// that are not visible to the camera when using the DIGITAL_EYEWEAR
/// background mode.
/// </summary>
public class HideExcessAreaBehaviour : HideExcessAreaAbstractBehaviour
{
}
}
