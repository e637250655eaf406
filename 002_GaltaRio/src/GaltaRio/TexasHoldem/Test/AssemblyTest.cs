/*
 * On start, loads the assembly named Assembly-CSharp by name, then loops over every type in the
 * assembly that holds this class.
 */
using System.Reflection;
using UnityEngine;

namespace GaltaRio.TexasHoldem.Test
{
    internal class AssemblyTest : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {
            Assembly myAssembly = Assembly.Load(new AssemblyName("Assembly-CSharp"));
            foreach (var type in GetType().Assembly.GetTypes())
            {
            }
        }

    }
}
