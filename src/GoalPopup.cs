/*
 * Fills a level-goal popup from LevelProfile.main on every enable: one limitation row (moves or
 * time), one target row with its count, and three star-score lines. The jelly, block, stone and
 * branch counts come from virtual methods, and setGoalPopup is virtual too. This lets a subclass
 * change the sources while keeping the layout. On disable it moves the tutorial on: the first
 * match level restricts play to the tutorial move, and slide or same games that have a tutorial
 * step forward.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoalPopup : MonoBehaviour {

    public Text TextScoreStar1;
    public Text TextScoreStar2;
    public Text TextScoreStar3;


    public GameObject LimitationMoves;
    public Text LimitationMovesText;
    public GameObject LimitationTime;
    public Text LimitationTimeText;

    public GameObject TargetScore;
    public Text TargetScoreText;

    public GameObject TargetJelly;
    public Text TargetJellyText;

    public GameObject TargetBlocks;
    public Text TargetBlocksText;

    public GameObject TargetColors;

    public GameObject TargetSugar;
    public Text TargetSugarText;

    public GameObject TargetStone;
    public Text TargetStoneText;

    public GameObject TargetBranch;
    public Text TargetBranchText;

    protected virtual void OnEnable()
    {
		setGoalPopup();
	}

	/// <summary>
	/// Runs whenever the popup is hidden, so closing the goal popup is what hands control to the
	/// tutorial. Index 0 is the first level.
	/// </summary>
	void OnDisable()
    {
		if (GameManager.Instance.currentLevelIdx == 0 && GameTypeManager.Instance.isMatchGame())
		{
			SessionAssistant.main.BlockAllButMove(SessionAssistant.main.GetTutorialMove());
		}

		// The slide and same checks are separate ifs, so nextTutoStep runs once for each of the
		// two flags that is set.
		if (TutorialManager.Instance.HasTuto() && GameTypeManager.Instance.IsSlide)
		{
            ControlAssistant.main.nextTutoStep();
        }
		if (TutorialManager.Instance.HasTuto() && GameTypeManager.Instance.IsSame)
		{
            ControlAssistant.main.nextTutoStep();
		}
    }

	public virtual void setGoalPopup()
	{
        // Limitation values other than Moves and Time leave both rows as they were. For example,
        // moveCount 20 gives "x " followed by the movesTarget template with 20 in place of "%1s".
        switch (LevelProfile.main.limitation)
		{
		case Limitation.Moves:
            LimitationMoves.SetActive(true);
            LimitationTime.SetActive(false);
            LimitationMovesText.text = "x " + TextManager.translate["movesTarget"].Replace("%1s", LevelProfile.main.moveCount.ToString());
            break;
		case Limitation.Time:
            LimitationMoves.SetActive(false);
            LimitationTime.SetActive(true);
            LimitationTimeText.text = Common.FormatSeconds(LevelProfile.main.duraction, false);
            break;
		}

        // Each case enables its own row and disables the other six. A target without a case leaves
        // every row in its previous state.
        switch (LevelProfile.main.target)
		{
		case FieldTarget.Score:
            TargetScore.SetActive(true);
            if (GameTypeManager.Instance.isLinkGame())
                TargetScoreText.text = (TextManager.translate["res_minimumScore"] + LevelProfile.main.firstStarScore).ToUpper();
            else
                TargetScoreText.text = TextManager.translate["res_minimumScore"] + LevelProfile.main.firstStarScore;

            TargetJelly.SetActive(false);

            TargetBlocks.SetActive(false);
            TargetColors.SetActive(false);
            TargetSugar.SetActive(false);
            TargetStone.SetActive(false);
            TargetBranch.SetActive(false);
			break;
		case FieldTarget.Jelly:
            TargetScore.SetActive(false);
            TargetJelly.SetActive(true);
            TargetJellyText.text = "x " + JellyCount();
            TargetBlocks.SetActive(false);
            TargetColors.SetActive(false);
            TargetSugar.SetActive(false);
            TargetStone.SetActive(false);
            TargetBranch.SetActive(false);
			break;
		case FieldTarget.Block:
            TargetScore.SetActive(false);
            TargetJelly.SetActive(false);
            TargetBlocks.SetActive(true);
            TargetBlocksText.text = "x " + BlocksCount();
            TargetColors.SetActive(false);
            TargetSugar.SetActive(false);
            TargetStone.SetActive(false);
            TargetBranch.SetActive(false);
			break;
		case FieldTarget.Color:
            TargetScore.SetActive(false);
            TargetJelly.SetActive(false);
            TargetBlocks.SetActive(false);
            TargetColors.SetActive(true);
            // The colour target has no count text.
            TargetSugar.SetActive(false);
            TargetStone.SetActive(false);
            TargetBranch.SetActive(false);
			break;
		case FieldTarget.SugarDrop:
            TargetScore.SetActive(false);
            TargetJelly.SetActive(false);
            TargetBlocks.SetActive(false);
            TargetColors.SetActive(false);
            TargetSugar.SetActive(true);
            // The sugar count is read straight from LevelProfile rather than through a virtual
            // method.
            TargetSugarText.text = "x " + LevelProfile.main.targetSugarDropsCount;
            TargetStone.SetActive(false);
            TargetBranch.SetActive(false);
			break;
		case FieldTarget.Stone:
            TargetScore.SetActive(false);
            TargetJelly.SetActive(false);
            TargetBlocks.SetActive(false);
            TargetColors.SetActive(false);
            TargetSugar.SetActive(false);
            TargetStone.SetActive(true);
            // Stones show the count the level starts with. Jelly, blocks and branches show what
            // SessionAssistant reports as left.
            TargetStoneText.text = "x " + StonesCount();
            TargetBranch.SetActive(false);
			break;
		case FieldTarget.Branch:
            TargetScore.SetActive(false);
            TargetJelly.SetActive(false);
            TargetBlocks.SetActive(false);
            TargetColors.SetActive(false);
            TargetSugar.SetActive(false);
            TargetStone.SetActive(false);
            TargetBranch.SetActive(true);
            TargetBranchText.text = "x " + BranchesCount();
			break;
	    }

        // All three stars use the same starsTarget template, each with its own threshold.
        TextScoreStar1.text = TextManager.translate["starsTarget"].Replace("%1s", LevelProfile.main.firstStarScore.ToString());
        TextScoreStar2.text = TextManager.translate["starsTarget"].Replace("%1s", LevelProfile.main.secondStarScore.ToString());
        TextScoreStar3.text = TextManager.translate["starsTarget"].Replace("%1s", LevelProfile.main.thirdStarScore.ToString());
    }

	/// <summary>
	/// Each count method is overridable so a subclass can read a different source.
	/// </summary>
	protected virtual int JellyCount()
	{
		return SessionAssistant.main.jelliesLeft;
	}

	protected virtual int BlocksCount()
	{
		return SessionAssistant.main.blocksLeft;
	}

	protected virtual int StonesCount()
	{
		return LevelProfile.main.stonesAtStartCount;
	}

	protected virtual int BranchesCount()
	{
		return SessionAssistant.main.branchesLeft;
	}
}
