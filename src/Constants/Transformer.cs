using UnityEngine;

namespace Constants
{
    public class Transformer : MonoBehaviour
    {
        public bool rotates;
        public AxisInfo axisX;
        public AxisInfo axisY;
        public AxisInfo axisZ;

        #region Unity MonoBehaviour

        // Use this for initialization
        private void Start()
        {

        }

        // Update is called once per frame
        private void Update()
        {
            // Each enabled axis adds its own turn in the same frame, so the rotations combine.
            if (axisX.enabled)
            {
                Axis_Rotate(axisX);
            }
            if (axisY.enabled)
            {
                Axis_Rotate(axisY);
            }
            if (axisZ.enabled)
            {
                Axis_Rotate(axisZ);
            }
        }
        #endregion
        #region Actions
        public void Axis_Rotate(AxisInfo axisInfo)
        {
            if (!axisInfo.inverted)
            {
                // There is no deltaTime here, so speed is degrees per frame: axis (0,1,0) with
                // speed 2 turns 120 degrees a second at 60 fps. It turns about the local axes when
                // localSpace is set, else about the world's.
                transform.Rotate(axisInfo.axis * axisInfo.speed, axisInfo.localSpace ? Space.Self : Space.World);
            }
            else if (axisInfo.inverted)
            {
                // Negating the axis reverses the spin at the same speed.
                transform.Rotate(-axisInfo.axis * axisInfo.speed, axisInfo.localSpace ? Space.Self : Space.World);
            }
        }
        #endregion
        #region AR Events

        public void AR_Event_MarkerFound()
        {

        }

        public void AR_Event_MarkerLost()
        {

        }

        #endregion
        #region [Serializable] class AxisInfo

        [System.Serializable]
        public class AxisInfo
        {
            public bool enabled;
            public float speed;
            public bool inverted;
            public bool localSpace;
            public Vector3 axis;
        }
        #endregion
    }
}
