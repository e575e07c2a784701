/*
 * Marker attribute with no members, derived from Unity's PropertyAttribute so serialized fields
 * can be tagged with it.
 */
using UnityEngine;

public class EnumFlags : PropertyAttribute { }
