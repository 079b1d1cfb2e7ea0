// Stand-in for Unity's UnityEngine.Behaviour (engine stand-in, not the real engine).
namespace UnityEngine
{
    /// <summary>A component that can be switched on and off.</summary>
    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                bool wasEnabled = enabledValue;
                enabledValue = value;
                if (!wasEnabled && value)
                {
                    OnSwitchedOn();
                }
            }
        }

        internal virtual void OnSwitchedOn()
        {
        }
    }
}
