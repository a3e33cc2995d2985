/*
 * Keeps the board's simple chips and special bombs in the state the game needs by destroying chips
 * and creating new ones in their slots. On Awake it registers itself as FieldAssistant.main, which
 * AddPowerup uses to reach the bomb factories. ForceComboOnField finds a random simple chip with
 * two differently coloured neighbours and gives those two neighbours its colour. The bomb
 * factories fetch a prefab by type name plus colour, move it to the given position and bind it to
 * the slot. RemoveChipsAboveChipCount replaces chips whose colour is not allowed in the level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;
public class LinkFieldAssistant : FieldAssistant {

    public LinkFieldAssistant() {
    }
    #region implemented abstract members of FieldAssistant
    protected override void Awake() {
        base.Awake();
        // Set after base.Awake so that any value the base assigns is replaced, and calls through
        // FieldAssistant.main reach these overrides.
        FieldAssistant.main = this;
    }

    public override bool ForceComboOnField() {
        SimpleChip[] chips = FindObjectsOfType<SimpleChip>();
        if (chips.Length == 0) {
            return false;
        }
        SimpleChip ch = null;
        int rX = 0;
        int rY = 0;
        int id = 0;
        // Shuffling first makes the chosen chip a random one among all chips that qualify, not the
        // first one found.
        Common.shuffleMe(chips);
        foreach (SimpleChip simpleChip in chips) {
            if (simpleChip.chip && simpleChip.chip.parentSlot && simpleChip.chip.parentSlot.slot && !simpleChip.matching && simpleChip.chip.chipType == "SimpleChip") {
                rX=simpleChip.chip.parentSlot.slot.x;
                rY=simpleChip.chip.parentSlot.slot.y;
                id=simpleChip.chip.id;
                int neighbour = 0;
                foreach (Side side in new Side[]{Side.Bottom,Side.BottomLeft,Side.BottomRight,Side.Top,Side.TopLeft,Side.TopRight,Side.Left,Side.Right}) {

                    Slot ns = GetNearSlot(rX, rY, side);
                    // A neighbour counts only if it is a simple chip with a different id and no
                    // stone; e.g. a chip with id 2 whose neighbours have ids 2, 5 and 1 scores 2
                    // and is chosen.
                    if (ns && ns.GetChip() && ns.GetChip().chipType == "SimpleChip" && ns.GetChip().id != id && !ns.IsChipWithStone()) {
                        neighbour++;
                    }
                }
                // Two is exactly the number of neighbours the second loop replaces.
                if (neighbour >= 2) {
                    ch=simpleChip;
                    break;
                }
            }
        }
        if (ch == null) {
            return false;
        }

        int c = 0;
        // Uses the same side order and test as the search, so it finds the neighbours that were
        // counted; the first two in this order are replaced.
        foreach (Side side in new Side[]{Side.Bottom,Side.BottomLeft,Side.BottomRight,Side.Top,Side.TopLeft,Side.TopRight,Side.Left,Side.Right}) {

            Slot ns = GetNearSlot(rX, rY, side);
            if (ns && ns.GetChip() && ns.GetChip().chipType == "SimpleChip" && ns.GetChip().id != id && !ns.IsChipWithStone()) {
                int offsetX=Utils.SideOffsetX(side), offsetY=Utils.SideOffsetY(side);
                // The old local position is kept so the new chip appears where the destroyed one
                // sat.
                Vector3 ps=ns.GetChip().gameObject.transform.localPosition;
                GameObject.Destroy(ns.GetChip().gameObject);
                // The new chip takes the centre chip's id, so the centre and both replaced
                // neighbours end up adjacent with one colour.
                this.GetNewSimpleChip(rX+offsetX, rY+offsetY, ps, id);
                c++;
                if (c == 2) {
                    return true;
                }
            }
        }
        // Reached only if fewer than two neighbours pass the test on this second pass.
        Debug.LogError("ERROR : on a choisi le mauvais slot....");
        return false;
    }
        
    public override Chip GetNewCrossBomb(int x, int y, Vector3 position, int id) {
        // The integer Range excludes its upper bound, so rand is 0 (vertical) or 1 (horizontal)
        // with equal chance.
        int rand = UnityEngine.Random.Range(0, 2);
        GameObject bomb;
        if (rand == 0) {
            // The drop effect is skipped while the bot plays or the level end is burning, but the
            // bomb chip is still created.
            if (!BadAssBot.ins.isBotActive && !SessionAssistant.main.isBurningEndLevel) {
                GameObject bombDrop = Instantiate(GameManager.Instance.BombDropPrefab);
                bombDrop.GetComponent<BombDrop>().SetBombDrop(GetSlot(x, y),BombDrop.bombDropType.vertical);
                bombDrop.GetComponent<BombDrop>().StartBombDrop();
            }
            // The prefab key joins the bomb type and chipTypes[id], so id must be a valid index
            // into chipTypes.
            bomb = ContentAssistant.main.GetItem("VerticalBomb" + chipTypes[id]);
            bomb.name = "VerticalBomb" + "_" + chipTypes[id];
        } else {
            if (!BadAssBot.ins.isBotActive && !SessionAssistant.main.isBurningEndLevel) {
                GameObject bombDrop = Instantiate(GameManager.Instance.BombDropPrefab);
                bombDrop.GetComponent<BombDrop>().SetBombDrop(GetSlot(x, y),BombDrop.bombDropType.horizontal);
                bombDrop.GetComponent<BombDrop>().StartBombDrop();
            }
            bomb = ContentAssistant.main.GetItem("HorizontalBomb" + chipTypes[id]);
            bomb.name = "HorizontalBomb" + "_" + chipTypes[id];
        }
        bomb.transform.position = position;
        Chip bombChip = bomb.GetComponent<Chip>();
        GetSlot(x,y).SetChip(bombChip);
        return bombChip;
    }
    public override Chip GetNewBomb(int x, int y, Vector3 position, int id) {
        if (!BadAssBot.ins.isBotActive && !SessionAssistant.main.isBurningEndLevel) {
            GameObject bombDrop = Instantiate(GameManager.Instance.BombDropPrefab);
            bombDrop.GetComponent<BombDrop>().SetBombDrop(GetSlot(x, y),BombDrop.bombDropType.simple);
            bombDrop.GetComponent<BombDrop>().StartBombDrop();
        }
        GameObject bomb = ContentAssistant.main.GetItem("SimpleBomb" + chipTypes[id]);
        bomb.transform.position = position;
        bomb.name = "Bomb" + "_" + chipTypes[id];
        Chip bombChip = bomb.GetComponent<Chip>();
        GetSlot(x, y).SetChip(bombChip);
        return bombChip;
    }
    public override Chip GetNewColorBomb(int x, int y, Vector3 position, int id) {
        // Unlike the other two factories, this one checks only the bot flag, so the effect still
        // plays while the level end is burning.
        if (!BadAssBot.ins.isBotActive) {
            GameObject bombDrop = Instantiate(GameManager.Instance.BombDropPrefab);
            bombDrop.GetComponent<BombDrop>().SetBombDrop(GetSlot(x, y),BombDrop.bombDropType.color);
            bombDrop.GetComponent<BombDrop>().StartBombDrop();
        }
        GameObject bomb = ContentAssistant.main.GetItem("ColorBomb" + chipTypes[id]);
        bomb.transform.position = position;
        bomb.name = "ColorBomb" + chipTypes[id];
        Chip bombChip = bomb.GetComponent<Chip>();
        GetSlot(x, y).SetChip(bombChip);
        return bombChip;
    }
    public override Chip AddPowerup(int x, int y, Powerup p) {
        SlotForChip sfc = GetSlot(x, y).GetComponent<SlotForChip>();
        Chip ch = sfc.chip;
        int id;
        if (ch) {
            id = ch.id;
        } else {
            // An empty slot gets a random colour from 0 to chipCount minus one.
            id = Random.Range(0, LevelProfile.main.chipCount);
        }
        if (ch) {
            // The old chip is destroyed before the bomb is placed in the same slot.
            GameObject.Destroy(ch.gameObject);
        }
        switch (p) {
        case Powerup.SimpleBomb:
            ch = FieldAssistant.main.GetNewBomb(sfc.slot.x, sfc.slot.y, sfc.transform.position, id);
            break;
        case Powerup.CrossBomb:
            ch = FieldAssistant.main.GetNewCrossBomb(sfc.slot.x, sfc.slot.y, sfc.transform.position, id);
            break;
        case Powerup.ColorBomb:
            ch = FieldAssistant.main.GetNewColorBomb(sfc.slot.x, sfc.slot.y, sfc.transform.position, id);
            break;
        }
        return ch;
    }
    public override void AddPowerup(Powerup p) {
        SimpleChip[] chips = FindObjectsOfType<SimpleChip>();

        if (chips.Length == 0) {
            return;
        }
        SimpleChip ch = null;
        int i = 0;
        // Draws random chips until one is not matching; after 201 draws it gives up and adds
        // nothing.
        while (ch == null || ch.matching) {
            ch=chips[Random.Range(0, chips.Length)];
            i++;
            if (i > 200) {
                return;
            }
        }
        SlotForChip slot = ch.chip.parentSlot;
        // A chip without a parent slot gets no powerup.
        if (slot) {
            this.AddPowerup(slot.slot.x, slot.slot.y, p);
        }
    }

    public override void RemoveChipsAboveChipCount() {
        // The allowed colours are the first chipCount entries of the session colour mask.
        List<int> colorMask = new List<int>();
        for (int i=0; i<field.chipCount; i++) {
            colorMask.Add(SessionAssistant.main.colorMask[i]);
        }

        for (int i=0; i<field.width; i++) {
            for (int j=0; j<field.height; j++) {
                Slot s = GetSlot(i, j);
                if (s) {
                    Chip ch = s.GetChip();
                    // Chips with id -1 are left alone; e.g. with chipCount 3 and a mask starting
                    // 4, 0, 2, a chip with id 1 is replaced by a chip with id 4, 0 or 2.
                    if (ch && ch.chipType == "SimpleChip" && ch.id != -1 && !colorMask.Contains(ch.id)) {
                        Vector3 ps = ch.gameObject.transform.localPosition;
                        int x = ch.parentSlot.slot.x;
                        int y = ch.parentSlot.slot.y;
                        Destroy(ch.gameObject);
                        this.GetNewSimpleChip(x, y, ps, SessionAssistant.main.colorMask[ Random.Range(0, field.chipCount)]);
                    }
                }
            }
        }
    }

    #endregion
}
