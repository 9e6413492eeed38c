/*
 * Fallback Command whose Execute only logs an error and does nothing else.
 */
using UnityEngine;

public class NullCommand : Command {
    public void Execute() {
        Debug.LogError("null command is executed");
    }
}
