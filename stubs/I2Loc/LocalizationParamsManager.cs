// Stand-in for I2.Loc's LocalizationParamsManager: named values that fill {[name]} in the terms of the Localize on the same GameObject.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public class LocalizationParamsManager : MonoBehaviour
    {
        internal readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

        public void SetParameterValue(string paramName, string paramValue)
        {
            parameters[paramName] = paramValue;
            var target = GetComponent<Localize>();
            if (target != null) target.OnLocalize();
        }
    }
}
