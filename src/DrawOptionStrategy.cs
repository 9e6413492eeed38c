/*
 * Base for the pointer-driven draw and erase tools, which share bounds and index math over
 * lineController's pixel grid and keep the previous pointer position between events.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class DrawOptionStrategy
{
    protected DrawPanelController drawPanelController;

    protected LineController lineController;

    protected int prevX;
    protected int prevY;

    public abstract void PerformPointerDownBehaviour(int x, int y);
    public abstract void PerformDragBehaviour(int x, int y);
    public abstract void PerformBeginDragBehaviour(int x, int y);

    public abstract void PerformPointerUpBehaviour();

    protected bool PixelExist(int x, int y)
    {
        return x < lineController.Width && x >= 0 && y < lineController.Height && y >= 0;
    }

    protected int GetPixelIndex(int x, int y)
    {
        // Row-major index: on a 100-wide grid, (3, 2) gives 2*100+3 = 203.
        return y * lineController.Width + x;
    }

    protected void SetPrevPositions(int x, int y)
    {
        prevX = x;
        prevY = y;
    }
    
}
