/// <summary>
/// Holds the current game's score and mirrors it into GuiController's score labels, while the best
/// score is kept in preferences under "record", the same key GameServicesController uploads.
/// IsRecord compares against the stored value and SetRecord overwrites it. Reset zeroes the score
/// and its labels and shows the stored best as the plain record; UpdateRecordGUI shows the current
/// score as a new record instead.
/// </summary>
public class Score
{
    private int _score;
    private GuiController guiControllerScript;
    private const string RECORD = "record";

    public Score(GuiController guiControllerScript)
    {
        this.guiControllerScript = guiControllerScript;
    }

    public int LastGameScore { get; set; }

    public void Increment(int value)
    {
        _score += value;
        guiControllerScript.inGameScoreValueLabel.text = _score.ToString();
    }

    public void UpdateGOLabel()
    {
        guiControllerScript.gameOverScoreValueLabel.text = _score.ToString();
    }

    public bool IsRecord()
    {
        // Strictly greater: a score equal to the stored record is not a new record.
        if (_score > PrefController.GetInt(RECORD))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void SetRecord()
    {
        PrefController.SetInt(RECORD, _score);
    }

    public void UpdateRecordGUI()
    {
        // Passes true, so the new-record pair shows the current score and the plain record pair is
        // hidden.
        guiControllerScript.SetRecord(true, _score.ToString());
    }

    public int ScoreValue
    {
        get
        {
            return _score;
        }
    }

    public void Reset()
    {
        _score = 0;
        guiControllerScript.gameOverScoreValueLabel.text = "0";
        guiControllerScript.inGameScoreValueLabel.text = "0";
        // Shows the stored best with the plain record pair, hiding the new-record pair.
        guiControllerScript.SetRecord(false, PrefController.GetInt(RECORD).ToString());
    }

    internal int GetRecord()
    {
        return PrefController.GetInt(RECORD);
    }
}
