/*
 * Yes/no dialog whose Yes button adds one hint to the saved playerHintCount, which is stored as a
 * long and starts from zero when missing.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class GetHintDialog : YesNoDialog
{
    protected override void Start()
    {
        base.Start();

        onYesClick = getHint;
    }

    void getHint()
    {
        long count = CPlayerPrefs.GetLong("playerHintCount", 0);
        count += 1;
        CPlayerPrefs.SetLong("playerHintCount", count);
    }


}
