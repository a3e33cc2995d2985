/*
 * Turns mouse drags on the board into row and column slides with wrap-around. A press picks the
 * chip under the cursor, limited to the tutorial cell while a tutorial move is set. The first drag
 * onto a neighbouring chip locks the gesture to one axis, and each later matching hover shifts
 * that whole row or column by one cell, with the net shift kept in thisMoveLine and thisMoveCol.
 * On release, EndMove either reverts those shifts or commits the move, which spends a move and
 * advances the tutorial. NewLine and NewCol compute wrapped destinations that skip cells without a
 * movable chip, and MoveLine and MoveColone reassign chips through Move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class SlideControlAssistant : ControlAssistant
{
    /// <summary>
    /// Casts the shared main instance, so this throws InvalidCastException if main holds a
    /// different ControlAssistant subtype.
    /// </summary>
    public static SlideControlAssistant mainSlide { get { return (SlideControlAssistant)main; } }
    /// <summary>
    /// Net shift since the press, used by EndMove to undo. For example, right, right, left leaves
    /// 1, and the undo calls MoveLine(y, -1).
    /// </summary>
    int thisMoveLine = 0;
    int thisMoveCol = 0;
    /// <summary>
    /// Axis lock for the current drag. Empty means no axis is chosen yet; otherwise it holds an
    /// opposite pair (Top/Bottom or Right/Left).
    /// </summary>
    List<Side> AllowedSide = new List<Side>();

    private void Start()
    {

    }

    protected override void DecktopUpdate()
    {
        // Input is ignored while the level-end burn runs, unless a drag is in progress or the
        // session reports it can wait.
        if (!SessionAssistant.main.isBurningEndLevel && (pressedChip || SessionAssistant.main.CanIWait()))
        {

            if (Input.GetMouseButtonDown(0))
            {
                Vector2 wp = controlCamera.ScreenPointToRay(Input.mousePosition).origin;
                hit = Physics2D.Raycast(wp, Vector2.zero);
                if (!hit.transform) return;
                pressedChip = hit.transform.GetComponent<Chip>();
                pressPoint = Input.mousePosition;
                // The press is dropped when there is no chip or slot, or when a tutorial move is
                // set and the chip is not at that cell.
                if (pressedChip == null || pressedChip.parentSlot == null || pressedChip.parentSlot.slot == null ||
                    (SlideSessionAssistant.mainSlide.tutorialSlideMove != null && (pressedChip.parentSlot.slot.x != SlideSessionAssistant.mainSlide.tutorialSlideMove.x || pressedChip.parentSlot.slot.y != SlideSessionAssistant.mainSlide.tutorialSlideMove.y)))

                {
                    pressedChip = null;
                }
            }
            if (Input.GetMouseButton(0) && pressedChip != null)
            {

                Vector2 wp = controlCamera.ScreenPointToRay(Input.mousePosition).origin;
                hit = Physics2D.Raycast(wp, Vector2.zero);
                if (!hit.transform) return;
                Chip c = hit.transform.GetComponent<Chip>();
                // The hovered chip must be real, not moving, in a slot and movable; otherwise this
                // frame does nothing.
                if (!c || c.id == -1 || c.move || !c.parentSlot || !c.parentSlot.slot) return;
                if (!SlideSessionAssistant.isMovable(c)) return;

                // Grid offset from the pressed chip to the hovered one. The pressed chip travels
                // with its row or column, so the offset is always measured from its current cell.
                // For example, pressed at (2,3) and hovering (3,3) gives (1,0), which matches
                // Right.
                Vector2 offset = new Vector2(c.parentSlot.slot.x - pressedChip.parentSlot.slot.x, c.parentSlot.slot.y - pressedChip.parentSlot.slot.y);
                if (c != pressedChip)
                {
                    foreach (Side s in Utils.straightSides)
                    {
                        if (AllowedSide.Count == 0 || AllowedSide.Contains(s))
                        {
                            // Only direction is compared, within one degree, so (3,0) also matches
                            // Right. Diagonal offsets match no side.
                            if (Vector2.Angle(offset, Utils.SideOffsetX(s) * Vector2.right + Utils.SideOffsetY(s) * Vector2.up) <= 1)
                            {
                                if (!pressedChip.parentSlot) return;
                                // The first matching hover only fixes the axis and does not slide;
                                // sliding starts with the next matching hover.
                                if (AllowedSide.Count == 0)
                                {
                                    if (s == Side.Top || s == Side.Bottom)
                                    {
                                        AllowedSide.Add(Side.Top);
                                        AllowedSide.Add(Side.Bottom);
                                    }
                                    if (s == Side.Right || s == Side.Left)
                                    {
                                        AllowedSide.Add(Side.Right);
                                        AllowedSide.Add(Side.Left);
                                    }
                                }
                                else if (AllowedSide.Contains(s))
                                {
                                    Slide(s);
                                }
                                // The reference point is reset after each matching side, including
                                // the one that only locked the axis.
                                pressPoint = Input.mousePosition;
                            }
                        }
                    }
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                // Runs on every release; EndMove itself checks that a valid chip was pressed.
                EndMove();
            }
        }
    }

    public void EndMove()
    {
        if (pressedChip != null && pressedChip.parentSlot && pressedChip.parentSlot.slot)
        {
            int x = pressedChip.parentSlot.slot.x;
            int y = pressedChip.parentSlot.slot.y;
            SessionAssistant.main.canPlayBounce = true;
            // Because && binds tighter than ||, this reads as (tutorial move set and chip not on
            // the tutorial target) or (no solutions and chips may move). Either case reverts the
            // drag.
            if (SlideSessionAssistant.mainSlide.tutorialSlideMove != null && (x != SlideSessionAssistant.mainSlide.tutorialSlideMoveTx || y != SlideSessionAssistant.mainSlide.tutorialSlideMoveTy) || (SessionAssistant.main.FindSolutions().Count == 0 && GameManager.Instance.canMoveChip))
            {
                SessionAssistant.main.canPlayBounce = true;
                // Undoes the drag by the negated net shifts. The axis lock means at most one of
                // the two calls actually moves chips.
                MoveLine(y, -thisMoveLine);
                MoveColone(x, -thisMoveCol);
            }
            else
            {
                // A kept slide spends one move and counts as a swap event.
                SessionAssistant.main.movesCount--;
                SessionAssistant.main.swapEvent++;
                SessionAssistant.main.firstChipGeneration = false;
                if (SlideSessionAssistant.mainSlide.tutorialSlideMove != null)
                {
                    SlideSessionAssistant.mainSlide.UnblockAll();
                    TutorialManager.Instance.tutoHand.gameObject.SetActive(false);
                    // The next tutorial step runs half a second later; StopMatchTutorial can
                    // cancel it with CancelInvoke.
                    Invoke("nextTutoStep", 0.5f);
                }
                SlideSessionAssistant.mainSlide.tutorialSlideMove = null;
            }
            // Drag state is cleared only when a valid chip was pressed; otherwise the fields are
            // left as they are.
            thisMoveLine = 0;
            thisMoveCol = 0;
            pressedChip = null;
            AllowedSide = new List<Side>();
        }
    }

    public override void StopMatchTutorial()
    {
        SlideSessionAssistant.mainSlide.tutorialSlideMove = null;
        TutorialManager.Instance.tutoHand.gameObject.SetActive(false);
        // This flag also halts an already running nextTutoStepC at its check after the move
        // lookup.
        tutoCanceled = true;
        CancelInvoke("nextTutoStep");
    }

    bool tutoCanceled = false;
    public override void nextTutoStep()
    {
        tutoCanceled = false;
        StartCoroutine(nextTutoStepC());
    }
    IEnumerator nextTutoStepC()
    {
        // From level 3 on, the hint only continues while no move has been spent yet.
        if (LevelProfile.main.level >= 3 && SessionAssistant.main.movesCount != LevelProfile.main.moveCount) yield break;
        while (true)
        {
            yield return 1;
            yield return StartCoroutine(Utils.WaitFor(() => { return SessionAssistant.main.CanIMatch() && SessionAssistant.main.CanIWait(); }, 1f));
            if (SessionAssistant.main.reachedTheTarget) yield break;
            if (SessionAssistant.main.isBurningEndLevel) yield break;
            SlideSessionAssistant.SlideMove m = SlideSessionAssistant.mainSlide.GetTutorialMoveSlide();
            if (tutoCanceled) yield break;
            // Keeps looping until a move with a nonzero dx + dy is found, then restricts the board
            // to that move.
            if (m != null && m.dx + m.dy != 0)
            {
                SlideSessionAssistant.mainSlide.BlockAllButMove(m);
                yield break;
            }
        }
    }

    /// <summary>
    /// Right and Left shift row y by +1 and -1; Top and Bottom shift column x by +1 and -1. Each
    /// call updates the matching net counter.
    /// </summary>
    protected override void Slide(Side side)
    {
        int x = pressedChip.parentSlot.slot.x;
        int y = pressedChip.parentSlot.slot.y;
        if (side == Side.Right)
        {
            MoveLine(y, 1);
            thisMoveLine++;
        }
        else
        if (side == Side.Left)
        {
            MoveLine(y, -1);
            thisMoveLine--;
        }
        else
        if (side == Side.Bottom)
        {
            MoveColone(x, -1);
            thisMoveCol--;
        }
        else
        if (side == Side.Top)
        {
            MoveColone(x, 1);
            thisMoveCol++;
        }
    }

    /// <summary>
    /// Returns, for each x, the chip that should land there after row y is shifted by direction
    /// steps. Only cells with movable chips count, and other cells stay null. exl is reused and
    /// cleared when its length equals the width. With direction 0 the result is the current layout.
    /// </summary>
    public Chip[] NewLine(int y, int direction, Chip[] exl = null)
    {
        int width = LevelProfile.main.width;
        Chip[] line;
        if (exl == null || exl.Length != width)
        {
            line = new Chip[width];
        }
        else
        {
            line = exl;
            for (int x = 0; x < width; x++) line[x] = null;
        }

        for (int x = 0; x < width; x++)
        {
            if (FieldAssistant.main.GetSlot(x, y) && FieldAssistant.main.GetSlot(x, y).GetChip() && SlideSessionAssistant.isMovable(FieldAssistant.main.GetSlot(x, y).GetChip()))
            {
                // Each step walks to the next movable cell, wrapping around. Width 5 with cell 2
                // empty and direction 1 sends 1 to 3 and 4 to 0. The loop always ends, because the
                // source cell is itself movable.
                int n = x;
                int nd = direction < 0 ? -1 : 1;
                for (int dx = 0; dx < Mathf.Abs(direction); dx++)
                {
                    do
                    {
                        // Adding width keeps the value non-negative when n + nd is -1.
                        n = (width + n + nd) % width;
                    }
                    while (FieldAssistant.main.GetSlot(n, y) == null || !SlideSessionAssistant.isMovable(FieldAssistant.main.GetSlot(n, y).GetChip()));
                }
                line[n] = FieldAssistant.main.GetSlot(x, y).GetChip();
            }
        }
        return line;
    }

    /// <summary>
    /// Column counterpart of NewLine, indexed by y and using the level height.
    /// </summary>
    public Chip[] NewCol(int x, int direction, Chip[] exc = null)
    {
        int heigth = LevelProfile.main.height;
        Chip[] colone;
        if (exc == null || exc.Length != heigth)
        {
            colone = new Chip[heigth];
        }
        else
        {
            colone = exc;
            for (int y = 0; y < heigth; y++) colone[y] = null;
        }

        for (int y = 0; y < heigth; y++)
        {
            if (FieldAssistant.main.GetSlot(x, y) && FieldAssistant.main.GetSlot(x, y).GetChip() && SlideSessionAssistant.isMovable(FieldAssistant.main.GetSlot(x, y).GetChip()))
            {
                int n = y;
                int nd = direction < 0 ? -1 : 1;
                for (int dy = 0; dy < Mathf.Abs(direction); dy++)
                {
                    do
                    {
                        n = (heigth + n + nd) % heigth;
                    }
                    while (FieldAssistant.main.GetSlot(x, n) == null || !SlideSessionAssistant.isMovable(FieldAssistant.main.GetSlot(x, n).GetChip()));

                }
                colone[n] = FieldAssistant.main.GetSlot(x, y).GetChip();
            }
        }
        return colone;
    }

    /// <summary>
    /// Each chip's index in the unshifted layout is its previous position, which Move uses to
    /// detect wrap-around jumps.
    /// </summary>
    public void MoveLine(int y, int direction)
    {
        int width = LevelProfile.main.width;
        Chip[] line = NewLine(y, direction);
        Chip[] oldLine = NewLine(y, 0);
        
        for (int x = 0; x < width; x++)
        {
            if (line[x])
            {
                int index = System.Array.IndexOf(oldLine, line[x]);
                // The slot is non-null here because NewLine only fills entries at slots holding
                // movable chips.
                Move(x, index, line[x], FieldAssistant.main.GetSlot(x, y));
            }
        }
    }

    public void MoveColone(int x, int direction)
    {
        int heigth = LevelProfile.main.height;
        Chip[] colone = NewCol(x, direction);
        Chip[] oldColone = NewCol(x, 0);
        for (int y = 0; y < heigth; y++)
        {
            if (colone[y])
            {
                int index = System.Array.IndexOf(oldColone, colone[y]);
                Move(y, index, colone[y], FieldAssistant.main.GetSlot(x, y));
            }
        }
    }

    /// <summary>
    /// Puts c into s and flags it for the bounce coroutine. If it moved more than two cells (for
    /// example 4 to 0 in a row of 5), its local position and scale are set to zero.
    /// </summary>
    private void Move(int i, int exIndex, Chip c, Slot s)
    {
        s.SetChip(c);
        c.waitNextForBounce = true;
        c.StartCoroutine("stopwaitforbounce");
        if (Mathf.Abs(exIndex - i) > 2)
        {
            c.transform.localPosition = Vector3.zero;
            c.transform.localScale = Vector3.zero;
        }
    }
}
