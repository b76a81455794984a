using UnityEngine;

namespace Vuforia
{
/// <summary>
/// This is a behaviour that enables the support of Optical-See-Through and
/// Video-See-Through hardware. It is required for use with the head-mounted displays
/// that must be calibrated to suit a user's eye parameters.
/// </summary>
public class DigitalEyewearBehaviour : DigitalEyewearAbstractBehaviour
{
    static private DigitalEyewearBehaviour mDigitalEyewearBehaviour = null;
    /// <summary>
    /// Lazily cached scene lookup. It returns null while no instance exists and searches again on
    /// each call. Unity's null check is also true for a destroyed instance, so that triggers a new
    /// search too.
    /// </summary>
    static public DigitalEyewearBehaviour Instance
    {
        get {
            if (mDigitalEyewearBehaviour == null)
                mDigitalEyewearBehaviour = (DigitalEyewearBehaviour) FindObjectOfType(typeof(DigitalEyewearBehaviour));
            return mDigitalEyewearBehaviour;
        }
    }
}
}
