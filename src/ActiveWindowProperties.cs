/*
 * Holds the model and view of one open window, plus a fresh stack of page ID strings created empty
 * for each instance.
 */
using System.Collections.Generic;

public class ActiveWindowProperties
{
    public Window Model { get; private set; }
    public WindowView View { get; private set; }
    public Stack<string> PageIDStack { get; private set; }

    public ActiveWindowProperties(Window model, WindowView view)
    {
        Model = model;
        View = view;
        PageIDStack = new Stack<string>();
    }
}
