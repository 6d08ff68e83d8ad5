// Stand-in for Unity's SerializeField attribute (engine not available here).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class)] public sealed class SerializeField : Attribute { }
}
