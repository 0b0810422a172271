using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class TestCarUserControl : MonoBehaviour
    {
        private CarController m_Car; // the car controller we want to use

        public float currentSpeed;
        public float v;
        public float h;
        public float b;
        public float handbrake;

        private void Awake()
        {
            // get the car controller
            m_Car = GetComponent<CarController>();
        }

        /// <summary>
        /// Runs in FixedUpdate so the input reaches the car on physics steps.
        /// </summary>
        private void FixedUpdate()
        {
            // pass the input to the car!
            currentSpeed = m_Car.CurrentSpeed;
            // v goes to both the accel and footbrake arguments, so negative v brakes or reverses;
            // handbrake is always 0.
            m_Car.Move(h, v, v, 0f);
        }
    }
}
