/*
 * Moves the player's saved progress between GameManager's static state and a serializable object.
 * CreateUserInfo snapshots GameManager into a new UserStandard, and ParseUserData writes a
 * received UserStandard back into GameManager. Any value to be saved must be handled in four
 * places: the field list, the constructor, CreateUserInfo and ParseUserData. On restore, scalars
 * overwrite the local values, and each non-null array is merged with FixArrayIntServer so that
 * local entries beyond the received length survive.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// Only public fields are declared, so instances serialize field by field and these names and types
/// form the stored layout.
/// </summary>
[Serializable]
internal class UserStandard
{
    public int _collectFanpage;
    public int _collectGroup;
    public float key_sound;
    public float key_music;
    public int Tutorial;
    public int key_UnlockMap;
    public int countList;
    public int totalCoin;
    public int totalGem;
    public int totalCoinChao;
    public int totalPointTeam;
    public int totalStone;
    public int totalEnergy;
    public int totalTicket;
    public int totalAncientToken;
    public int levelTeam;
    public int expTeam;
    public int key_stageEasy;
    public int key_stageHard;
    public int key_stageHell;
    public int maxHeroBattle;
    public int countStart;
    public int countDropItem;
    public string languageSave;
    public int idHrPVP;
    public int checkItemRefresh;
    public int _saveDay;
    public int _saveLoginEvent;
    public string _saveTime;
    public string _saveTimeItemShop;
    public int timeCDEnergy;
    /// <summary>
    /// GameManager holds these two as List&lt;int&gt;; they are converted with ToArray when saving
    /// and with ToList when restoring.
    /// </summary>
    public int[] _listLikeComment;
    public int[] _listDislikeComment;
    /// <summary>
    /// Per-slot hero ids; BgHeroesGamePlay reads one slot and hides itself when it holds -1.
    /// </summary>
    public int[] heroesBattle;

    public int[] idMissionDaily;
    public int[] expHero;
    public int[] levelHero;
    public int[] levelTalentAtk;
    public int[] levelTalentDef;
    public int[] levelTalentSupport;
    public int[] BonusDailyRewards;
    /// <summary>
    /// Indexed by material type: on pickup CollectAllItems increments NumberMaterial[type],
    /// MaterialUpgrade[type - 100] and MaterialCondition[type - 1000].
    /// </summary>
    public int[] NumberMaterial;
    public int[] MaterialUpgrade;
    public int[] MaterialCondition;
    public int[] key_starEasy;
    public int[] key_starHard;
    public int[] key_starHell;
    public int[] bonusEasy;
    public int[] bonusHard;
    public int[] bonusHell;
    public int[] BonusEvent;

    /// <summary>
    /// Arguments are taken by position and most are int, so swapping two in CreateUserInfo still
    /// compiles but stores values under the wrong fields. The order here must match that call
    /// exactly.
    /// </summary>
    public UserStandard(int _collectFanpage,int _collectGroup, float key_sound, float key_music, int Tutorial, int key_UnlockMap, int countList,int totalCoin,int totalGem, int totalCoinChao,int totalPointTeam,int totalStone,int totalEnergy, int totalTicket,int totalAncientToken,int levelTeam,int expTeam, int key_stageEasy, int key_stageHard, int key_stageHell,int maxHeroBattle, int countStart, int countDropItem, string languageSave,int idHrPVP,int checkItemRefresh,int _saveDay,int _saveLoginEvent,string _saveTime,string _saveTimeItemShop,int timeCDEnergy,int[] _listLikeComment, int[] _listDislikeComment,int[] heroesBattle,int[] idMissionDaily, int[] expHero, int[] levelHero, int[] levelTalentAtk, int[] levelTalentDef, int[] levelTalentSupport, int[] BonusDailyRewards, int[] NumberMaterial, int[] MaterialUpgrade, int[] MaterialCondition, int[] key_starEasy, int[] key_starHard, int[] key_starHell, int[] bonusEasy, int[] bonusHard, int[] bonusHell, int[] BonusEvent)
    {
        this._collectFanpage = _collectFanpage; 
        this._collectGroup = _collectGroup; 
        this.key_sound = key_sound;
        this.key_music = key_music;
        this.Tutorial = Tutorial;
        this.key_UnlockMap = key_UnlockMap;
        this.countList = countList;
        this.totalCoin = totalCoin;
        this.totalGem = totalGem;
        this.totalCoinChao = totalCoinChao;
        this.totalPointTeam = totalPointTeam;
        this.totalStone = totalStone;
        this.totalEnergy = totalEnergy;
        this.totalTicket = totalTicket;
        this.totalAncientToken = totalAncientToken;
        this.levelTeam = levelTeam;
        this.expTeam = expTeam;
        this.key_stageEasy = key_stageEasy;
        this.key_stageHard = key_stageHard;
        this.key_stageHell = key_stageHell;
        this.maxHeroBattle = maxHeroBattle;
        this.countStart = countStart;
        this.countDropItem = countDropItem;
        this.languageSave = languageSave;
        this.idHrPVP = idHrPVP;
        this.checkItemRefresh = checkItemRefresh;
        this._saveDay = _saveDay;
        this._saveLoginEvent = _saveLoginEvent;
        this._saveTime = _saveTime;
        this._saveTimeItemShop = _saveTimeItemShop;
        this.timeCDEnergy = timeCDEnergy;
        // Arrays are kept as the references given; nothing is copied here.
        this._listLikeComment = _listLikeComment;
        this._listDislikeComment = _listDislikeComment;
        this.heroesBattle = heroesBattle;

        this.idMissionDaily = idMissionDaily;
        this.expHero = expHero;
        this.levelHero = levelHero;
        this.levelTalentAtk = levelTalentAtk;
        this.levelTalentDef = levelTalentDef;
        this.levelTalentSupport = levelTalentSupport;
        this.BonusDailyRewards = BonusDailyRewards;
        this.NumberMaterial = NumberMaterial;
        this.MaterialUpgrade = MaterialUpgrade;
        this.MaterialCondition = MaterialCondition;
        this.key_starEasy = key_starEasy;
        this.key_starHard = key_starHard;
        this.key_starHell = key_starHell;
        this.bonusEasy = bonusEasy;
        this.bonusHard = bonusHard;
        this.bonusHell = bonusHell;
        this.BonusEvent = BonusEvent;
    }

    /// <summary>
    /// Reads GameManager at the moment of the call, so scalar values changed afterwards are not
    /// reflected in the returned snapshot.
    /// </summary>
    public static UserStandard CreateUserInfo()
    {
        // The (int) casts turn the two collect counters into plain ints. Only the two comment
        // lists are copied, via ToArray; every other array is passed as GameManager holds it, with
        // no copy made here.
        UserStandard _userStandard = new UserStandard((int)GameManager._collectFanpage, (int)GameManager._collectGroup,GameManager.key_sound, GameManager.key_music, GameManager.Tutorial, GameManager.key_UnlockMap, GameManager.countList, GameManager.totalCoin, GameManager.totalGem, GameManager.totalCoinChao, GameManager.totalPointTeam, GameManager.totalStone, GameManager.totalEnergy, GameManager.totalTicket, GameManager.totalAncientToken, GameManager.levelTeam,GameManager.expTeam, GameManager.key_stageEasy, GameManager.key_stageHard, GameManager.key_stageHell, GameManager.maxHeroBattle, GameManager.countStart, GameManager.countDropItem, GameManager.languageSave, GameManager.idHrPVP, GameManager.checkItemRefresh, GameManager._saveDay,GameManager._saveLoginEvent, GameManager._saveTime, GameManager._saveTimeItemShop,GameManager.timeCDEnergy,GameManager._listLikeComment.ToArray(),GameManager._listDislikeComment.ToArray(),GameManager.heroesBattle, GameManager.idMissionDaily, GameManager.expHero, GameManager.levelHero, GameManager.levelTalentAtk, GameManager.levelTalentDef, GameManager.levelTalentSupport, GameManager.BonusDailyRewards, GameManager.NumberMaterial, GameManager.MaterialUpgrade, GameManager.MaterialCondition, GameManager.key_starEasy, GameManager.key_starHard, GameManager.key_starHell, GameManager.bonusEasy, GameManager.bonusHard, GameManager.bonusHell, GameManager.BonusEvent);
        return _userStandard;
    }

    //Hàm chuyển đổi dữ liệu từ server về và thay đổi game
    public static void ParseUserData(UserStandard _userInfo)
    {
        // Only these two scalars ignore a received 0 and keep the local value. Every scalar after
        // them is overwritten, even with 0.
        if(_userInfo._collectFanpage != 0)
        {
            GameManager._collectFanpage = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo._collectFanpage;
        }

        if (_userInfo._collectGroup != 0)
        {
            GameManager._collectGroup = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo._collectGroup;
        }
        // Sound and music are floats and are copied without a cast.
        GameManager.key_sound = _userInfo.key_sound;
        GameManager.key_music = _userInfo.key_music;
        // Each plain int is cast back to ObscuredInt as it is written into GameManager.
        GameManager.Tutorial = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.Tutorial;
        GameManager.key_UnlockMap = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.key_UnlockMap;
        GameManager.countList = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.countList;
        GameManager.totalCoin = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.totalCoin;
        GameManager.totalGem = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.totalGem;
        GameManager.totalCoinChao = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.totalCoinChao;
        GameManager.totalPointTeam = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.totalPointTeam;
        GameManager.totalStone = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.totalStone;
        GameManager.totalEnergy = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.totalEnergy;
        GameManager.totalTicket = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.totalTicket;
        GameManager.totalAncientToken = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.totalAncientToken;
        GameManager.levelTeam = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.levelTeam;
        GameManager.expTeam = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.expTeam;
        GameManager.key_stageEasy = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.key_stageEasy;
        GameManager.key_stageHard = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.key_stageHard;
        GameManager.key_stageHell = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.key_stageHell;
        GameManager.maxHeroBattle = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.maxHeroBattle;
        GameManager.countStart = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.countStart;
        GameManager.countDropItem = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.countDropItem;
        // Copied as received, including null.
        GameManager.languageSave = _userInfo.languageSave;
        GameManager.idHrPVP = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.idHrPVP;
        GameManager.checkItemRefresh = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.checkItemRefresh;
        GameManager._saveDay = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo._saveDay;
        GameManager._saveLoginEvent = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo._saveLoginEvent;
        GameManager.timeCDEnergy = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)_userInfo.timeCDEnergy;
        // A null list in the received data leaves the local list unchanged; otherwise it is merged
        // by index and turned back into a List<int>.
        if(_userInfo._listLikeComment != null)
        {
            GameManager._listLikeComment = FixArrayIntServer(_userInfo._listLikeComment, GameManager._listLikeComment.ToArray()).ToList();
        }
        if (_userInfo._listDislikeComment != null)
        {
            GameManager._listDislikeComment = FixArrayIntServer(_userInfo._listDislikeComment, GameManager._listDislikeComment.ToArray()).ToList();
        }

        // Every array below follows the same pattern: null keeps the local array, and anything
        // else replaces it with the merge, whose length is the larger of the two.
        if (_userInfo.heroesBattle != null)
        {
            GameManager.heroesBattle = FixArrayIntServer(_userInfo.heroesBattle, GameManager.heroesBattle);
        }

        if (_userInfo.idMissionDaily != null)
        {
            GameManager.idMissionDaily = FixArrayIntServer(_userInfo.idMissionDaily,GameManager.idMissionDaily);
        }
        if (_userInfo.expHero != null)
        {
            GameManager.expHero = FixArrayIntServer(_userInfo.expHero, GameManager.expHero);
        }
        if (_userInfo.levelHero != null)
        {
            GameManager.levelHero = FixArrayIntServer(_userInfo.levelHero, GameManager.levelHero);
        }
        if (_userInfo.levelTalentAtk != null)
        {
            GameManager.levelTalentAtk = FixArrayIntServer(_userInfo.levelTalentAtk, GameManager.levelTalentAtk);
        }
        if (_userInfo.levelTalentDef != null)
        {
            GameManager.levelTalentDef = FixArrayIntServer(_userInfo.levelTalentDef, GameManager.levelTalentDef);
        }
        if (_userInfo.levelTalentSupport != null)
        {
            GameManager.levelTalentSupport = FixArrayIntServer(_userInfo.levelTalentSupport, GameManager.levelTalentSupport);
        }
        if (_userInfo.BonusDailyRewards != null)
        {
            GameManager.BonusDailyRewards = FixArrayIntServer(_userInfo.BonusDailyRewards, GameManager.BonusDailyRewards);
        }
        if (_userInfo.NumberMaterial != null)
        {
            GameManager.NumberMaterial = FixArrayIntServer(_userInfo.NumberMaterial, GameManager.NumberMaterial);
        }
        if (_userInfo.MaterialUpgrade != null)
        {
            GameManager.MaterialUpgrade = FixArrayIntServer(_userInfo.MaterialUpgrade, GameManager.MaterialUpgrade);
        }
        if (_userInfo.MaterialCondition != null)
        {
            GameManager.MaterialCondition = FixArrayIntServer(_userInfo.MaterialCondition, GameManager.MaterialCondition);
        }
        if (_userInfo.key_starEasy != null)
        {
            GameManager.key_starEasy = FixArrayIntServer(_userInfo.key_starEasy, GameManager.key_starEasy);
        }
        if (_userInfo.key_starHard != null)
        {
            GameManager.key_starHard = FixArrayIntServer(_userInfo.key_starHard, GameManager.key_starHard);
        }
        if (_userInfo.key_starHell != null)
        {
            GameManager.key_starHell = FixArrayIntServer(_userInfo.key_starHell, GameManager.key_starHell);
        }
        if (_userInfo.bonusEasy != null)
        {
            GameManager.bonusEasy = FixArrayIntServer(_userInfo.bonusEasy, GameManager.bonusEasy);
        }
        if (_userInfo.bonusHard != null)
        {
            GameManager.bonusHard = FixArrayIntServer(_userInfo.bonusHard, GameManager.bonusHard);
        }
        if (_userInfo.bonusHell != null)
        {
            GameManager.bonusHell = FixArrayIntServer(_userInfo.bonusHell, GameManager.bonusHell);
        }
        if (_userInfo.BonusEvent != null)
        {
            GameManager.BonusEvent = FixArrayIntServer(_userInfo.BonusEvent, GameManager.BonusEvent);
        }

    }

    /// <summary>
    /// Merges a received array over a local one by index. Positions the received array covers take
    /// its values, and positions past its end are filled from the local array. Example: received
    /// {5, 6} and local {1, 2, 3, 4} give {5, 6, 3, 4}. Received {5, 6, 7} and local {1} give {5,
    /// 6, 7}. An empty received array yields the local values.
    /// </summary>
    public static int[] FixArrayIntServer(int[] arrayServer,int[] arraySource)
    {
        // A full ParseUserData call logs up to 20 lengths, one for each non-null array.
        Debug.Log(arrayServer.Length);
        List<int> _listSource = arrayServer.ToList();
        // When the received array is as long as the local one or longer, nothing is appended and
        // all its entries are kept.
        if (arraySource.Length > _listSource.Count)
        {
            // Starts at the received length, so each appended value keeps its original index; for
            // example, local[2] lands at index 2.
            for (int i = _listSource.Count; i < arraySource.Length; i++)
            {
                _listSource.Add(arraySource[i]);
            }
        }
        // ToArray builds a new array, so the result shares no storage with either argument.
        return _listSource.ToArray();
    }

}
