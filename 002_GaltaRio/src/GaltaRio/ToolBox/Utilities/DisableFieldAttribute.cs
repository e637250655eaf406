/*
 * An empty PropertyAttribute used only as a marker on serialized fields; it holds no data or
 * logic.
 */
using UnityEngine;

namespace GaltaRio.ToolBox.Utilities
{
    public class DisableFieldAttribute : PropertyAttribute
    {
    }
}
