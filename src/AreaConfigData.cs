/*
 * Declares an empty, non-public class with no members or behaviour.
 */
using UnityEngine;

class AreaConfigData {}
