/*
 * Builds the end-of-combat report and applies its rewards. UpdateFinalReport spends a
 * single-player pass and a double-exp item when available, fills the faction scores, decides
 * victory from the end condition, and sets the victory or failure art. It then computes exp and
 * ore, adds them to the shared user info, and calls UpgradeUserForResult. That method either adds
 * exp to a per-server offline record or sends the result, ammo use and any active task through the
 * network helper. Each call decrements item counts and adds rewards again.
 */
using GameClient;
using ElnoRa;
using System;
using UnityEngine;

public class KGuiCombatReport : MonoBehaviour 
{
    public UISprite m_titleIcon;
    public UISprite[] m_stars;

    public UISprite m_bk;

    public UILabel m_exp;
    public UILabel m_money;

    public UILabel m_useExp2Cnt;
    public UILabel m_remainingExp2Cnt;

    public UILabel m_ourFactionScore;
    public UILabel m_hostileFactionScore;

    public void UpdateFinalReport()
    {
        // Flat exp added on top of the score share in both outcomes.
        int baseExp = 50;

        KDBUserInfo dbUserInfo = KGameManager.Get().m_dbUserInfo;
        KCombatState combatState = KGameManager.Get().m_combatState;
        KEntryState entryState = KGameManager.Get().m_entryState;

        
        // Single-player uses a free play first and a paid card only when no free plays remain;
        // other modes use neither.
        if(combatState.m_ePlayMode==KCombatState.EPlayMode.eSinglePlayerMode)
        {
            if(dbUserInfo.m_freeSpNum>0)
            {
                GameClient.NetworkHelper.CheckSingleByFree();
                dbUserInfo.m_freeSpNum--;
            }
            else if(dbUserInfo.m_spCardNum>0)
            {
                GameClient.NetworkHelper.CheckSingleByPaid();
                dbUserInfo.m_spCardNum--;
            }
        }
        //use exp2
        bool useExp2=false;
        // At most one double-exp item is used per report.
        if(dbUserInfo.m_exp2Num>0)
        {
            dbUserInfo.m_exp2Num--;
            useExp2=true;
            m_useExp2Cnt.text="1";
            m_remainingExp2Cnt.text=dbUserInfo.m_exp2Num.ToString();
        }
        else
        {
            m_useExp2Cnt.text="0";
            m_remainingExp2Cnt.text="0";
        }

        KCombatState cs = KGameManager.Get().m_combatState;
        // Scores are shown from the local player's side: faction 0 shows m_fac0Score as its own
        // score, and faction 1 shows m_fac1Score.
        if (combatState.m_localPI.m_facID == 0)
        {
            m_ourFactionScore.text = combatState.m_fac0Score.ToString();
            m_hostileFactionScore.text = combatState.m_fac1Score.ToString();
        }
        else
        {
            m_hostileFactionScore.text = combatState.m_fac0Score.ToString();
            m_ourFactionScore.text = combatState.m_fac1Score.ToString();
        }
        // An undetermined end only logs an error and leaves m_isVictory as it was.
        switch (cs.m_eEndCombat)
        {
            case KCombatState.EEndCombat.eUndetermined:
                {
                    Debug.LogError("You are kiding me ??? Undetermined Combat !");
                    break;
                }
            case KCombatState.EEndCombat.eBaseOnHQDestroyed:
                {
                    // The side whose HQ fell loses, and the winning side's score label is replaced
                    // with the HQ-destroyed text.
                    if (combatState.m_destroyHQFacID == combatState.m_localPI.m_facID)
                    {
                        cs.m_isVictory = false;
                        m_hostileFactionScore.text = KLocalizeManager.GetLocalizeText("eHQDestroyed");
                    }
                    else
                    {
                        cs.m_isVictory = true;
                        m_ourFactionScore.text = KLocalizeManager.GetLocalizeText("eHQDestroyed");
                    }
                    break;
                }
            case KCombatState.EEndCombat.eBaseOnScore:
                {

                    // A tie goes to faction 0; at 10 to 10, faction 0 wins and faction 1 loses.
                    if (combatState.m_localPI.m_facID == 0)
                    {
                        if (combatState.m_fac0Score >= combatState.m_fac1Score)
                        {
                            cs.m_isVictory = true;
                        }
                        else
                        {
                            cs.m_isVictory = false;
                        }
                    }
                    else
                    {
                        if (combatState.m_fac0Score >= combatState.m_fac1Score)
                        {
                            cs.m_isVictory = false;
                        }
                        else
                        {
                            cs.m_isVictory = true;
                        }
                    }
                    break;
                }
        
        }

        if (cs.m_isVictory == false)
        {
            m_titleIcon.spriteName = KLocalizeManager.GetLocalizeSprite("failure"); 
            for (int i = 0; i != m_stars.Length; ++i)
            {
                m_stars[i].spriteName = "failureStar";
            }
            m_bk.spriteName = "failureBK";

            KPlayerInfo pi = KGameManager.Get().m_combatState.m_localPI;

            // Failure exp is score / m_expFailureRatio + 50, using integer division. For example,
            // score 735 with ratio 10 gives 73 + 50 = 123; ore is then exp × m_oreRatio, halved in
            // single-player and zeroed offline.
            int expCalc = pi.m_score.EncryptVar / dbUserInfo.m_expFailureRatio + baseExp;
            int oreCalc = expCalc * dbUserInfo.m_oreRatio;
            if (combatState.m_ePlayMode == KCombatState.EPlayMode.eSinglePlayerMode)
            {
                oreCalc /= 2;
            }
            if (combatState.m_ePlayMode == KCombatState.EPlayMode.eOfflineGame)
            {
                oreCalc = 0;
            }
            // The double-exp item doubles only the exp added and shown; the ore was already
            // derived from the base expCalc.
            if (useExp2)
            {
                int doubledExp = 2 * expCalc;
                m_exp.text = expCalc.ToString() + " X 2 = " + doubledExp.ToString();
                dbUserInfo.m_exp += doubledExp;
            }
            else
            {
                m_exp.text = expCalc.ToString() + " X 1 = " + expCalc.ToString();
                dbUserInfo.m_exp += expCalc;
            }
            m_money.text = oreCalc.ToString();
            dbUserInfo.ModifyOre(oreCalc);


            Debug.Log("UpdateFinalReport- failure");
            // expCalc goes out undoubled together with the useExp2 flag; the offline path applies
            // the doubling itself.
            UpgradeUserForResult(oreCalc, expCalc, false, useExp2);

            dbUserInfo.m_defeatCnt++;
        }
        else
        {
            // FinishSelectMap runs only for single-player wins.
            if(combatState.m_ePlayMode == KCombatState.EPlayMode.eSinglePlayerMode)
            {
                entryState.m_guiSinglePlayerPanel.FinishSelectMap();
            }
            m_titleIcon.spriteName = KLocalizeManager.GetLocalizeSprite("victory");
            for (int i = 0; i != m_stars.Length; ++i )
            {
                m_stars[i].spriteName = "victoryStar";
            }
            m_bk.spriteName = "victoryBK";

            KPlayerInfo pi = combatState.m_localPI;

            int expCalc = pi.m_score.EncryptVar / dbUserInfo.m_expVictoryRatio + baseExp;
            // Tutorial wins use a fixed 500 exp instead of the score formula, and ore is still
            // derived from it.
            if (combatState.m_ePlayMode == KCombatState.EPlayMode.eTutorialMode)
            {
                expCalc = 500;
            }
            int oreCalc = expCalc * dbUserInfo.m_oreRatio;
            if (combatState.m_ePlayMode == KCombatState.EPlayMode.eSinglePlayerMode)
            {
                oreCalc /= 2;
            }
            if (combatState.m_ePlayMode == KCombatState.EPlayMode.eOfflineGame)
            {
                oreCalc = 0;
            }
            if (useExp2)
            {
                //duplicum
                int doubledExp = 2 * expCalc;
                m_exp.text = expCalc.ToString() + " X 2 = " + doubledExp.ToString();
                dbUserInfo.m_exp += doubledExp;
            }
            else
            {
                m_exp.text = expCalc.ToString() + " X 1 = " + expCalc.ToString();
                dbUserInfo.m_exp += expCalc;
            }
            m_money.text = oreCalc.ToString();
            dbUserInfo.ModifyOre(oreCalc);


            Debug.Log("UpdateFinalReport- victory");
            UpgradeUserForResult(oreCalc, expCalc, true, useExp2);

            dbUserInfo.m_victoryCnt++;
        }
    }

    void UpgradeUserForResult(int _ore, int _exp, bool _isVictory, bool _useExp2 )
    {
        // Offline results only add exp to a stored value keyed by the selected server and user ID;
        // ore is already 0 in this mode.
        if (KGameManager.Get().m_combatState.m_ePlayMode == KCombatState.EPlayMode.eOfflineGame)
        {
            //offline mode 
            int exp = KGameManager.Get().m_dbUserInfo.GetUserConfigOfflineExp(KGameManager.Get().m_curSelectServer,
                KGameManager.Get().m_dbUserInfo.m_userID);
            // For example, a stored 1000 plus 123 doubled gives 1246.
            exp = exp + (_useExp2 ? 2 * _exp : _exp);
            KGameManager.Get().m_dbUserInfo.SetUserConfigOfflineExp(KGameManager.Get().m_curSelectServer,
                KGameManager.Get().m_dbUserInfo.m_userID, exp );
        }
        else
        {
            //network mode
            ElnoRa.BatchInfo[] ammoConsumeList = KGameManager.Get().m_dbUserInfo.GetFinalAmmoConsumeInfo();
            
            KDBTask dbTask = KGameManager.Get().m_dbUserInfo.GetFirstActiveTask();

            // The play-mode enum is sent as its integer value.
            int gameMode = Convert.ToInt32(KGameManager.Get().m_combatState.m_ePlayMode);
            // The first active task's type ID is sent only with a victory; a defeat or no active
            // task sends an empty string.
            if (_isVictory == true && dbTask != null)
            {
                GameClient.NetworkHelper.UpgradeUserForResult(gameMode, dbTask.m_taskTypeID, _ore, _exp, ammoConsumeList, _isVictory, _useExp2);
            }
            else
            {
                GameClient.NetworkHelper.UpgradeUserForResult(gameMode, string.Empty, _ore, _exp, ammoConsumeList, _isVictory, _useExp2);
            }
        }
    }
}
