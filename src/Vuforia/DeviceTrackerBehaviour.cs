using UnityEngine;

namespace Vuforia
{
/// <summary>
/// Empty subclass. All behaviour comes from DeviceTrackerAbstractBehaviour.
/// </summary>
public class DeviceTrackerBehaviour : DeviceTrackerAbstractBehaviour
{
} // DeviceTrackerBehaviour
} // namespace Vuforia
