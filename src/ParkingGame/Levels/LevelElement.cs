using System.Collections.Generic;
using UnityEngine;

namespace ParkingGame.Levels
{
    /// <summary>
    /// Base of the level's elements: their parameters are saved to and loaded from
    /// elementParameters, and a restart resets their state.
    /// </summary>
    public class LevelElement : MonoBehaviour
    {
        public Dictionary<object, object> elementParameters;

        public Dictionary<object, object> SaveElementParameters()
        {
            ElementParametersSaving();
            return elementParameters;
        }

        public void LoadElementParameters(Dictionary<object, object> parameters)
        {
            elementParameters = parameters;
            ElementParametersLoaded();
        }

        /// <summary>
        /// Sets the element from elementParameters.
        /// </summary>
        protected virtual void ElementParametersLoaded()
        {
        }

        /// <summary>
        /// Writes the element into elementParameters.
        /// </summary>
        protected virtual void ElementParametersSaving()
        {
        }

        /// <summary>
        /// Puts the element back as it was when the level loaded.
        /// </summary>
        public virtual void ResetObjectState()
        {
        }
    }
}
