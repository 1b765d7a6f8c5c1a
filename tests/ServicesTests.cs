/*
 * Tests sign-in, cloud save, social rewards, comment likes, ads and purchases against a
 * GameServerStandIn that keeps its data in a temporary data.json. The constructor starts the
 * server on a free port and points GAME_SERVER_URL at it before any test starts the program.
 * Dispose stops the server and restores the variables; since xUnit builds a new instance for each
 * test, every test gets its own server and file. Begin sets GAME_SIGNIN_USER as the account a
 * sign-in returns, and with it unset a login fails. Assertions read either GameManager statics or
 * the server's file directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Facebook.Unity;
using Host;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static Game.Tests.Harness;

namespace Game.Tests
{
    /// <summary>Sign-in, cloud save, comments, ads and purchases, against a game server stand-in of each test's own.</summary>
    public class ServicesTests : IDisposable
    {
        private readonly GameServerStandIn _server = new GameServerStandIn();
        /// <summary>
        /// Each instance gets a fresh temporary directory, so one test's saved data never reaches
        /// another.
        /// </summary>
        private readonly string _serverFile = Path.Combine(Directory.CreateTempSubdirectory("game-server").FullName, "data.json");
        /// <summary>
        /// The previous URL is kept so Dispose can put it back.
        /// </summary>
        private readonly string _oldUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");

        public ServicesTests()
        {
            int port = Scenes.FreePort();
            _server.Start(port, _serverFile);
            // The server is already listening when the URL is published for the program to use.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
            GameManager.isLogin = 0;
            // Clears login state that an earlier test in the same process may have left in
            // GameManager statics.
            GameManager.userName = GameManager.userId = GameManager.userFBId = GameManager.userGGId = string.Empty;
        }

        public void Dispose()
        {
            _server.Stop();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", _oldUrl);
            // Cleared unconditionally, since both Begin and the tests themselves set it.
            Environment.SetEnvironmentVariable("GAME_SIGNIN_USER", null);
        }

        private static void Begin(string signInUser = null)
        {
            // A null user leaves sign-in without an account.
            Environment.SetEnvironmentVariable("GAME_SIGNIN_USER", signInUser);
            Harness.Start();
            Run("wait 3", "scene Main");
        }

        private static bool Shown(string term)
        {
            // Looks up the localized message for a term and reports whether any Text on screen
            // shows it, so checks hold in whichever language loaded.
            string message = ScriptLocalization.Get(term);
            return Object.FindObjectsOfType<Text>().Any(t => t.text == message);
        }

        /// <summary>Signs in with Facebook and registers the user on the server, as a first cloud save does.</summary>
        private static void Register()
        {
            // Only the upload choice, the Facebook choice and the name "Hero" run here; the
            // caller's Confirm completes the upload.
            Run("call MainController.BtnBack 9", "call InfoCharacterController.UploadDataUser",
                "call InfoCharacterController.ClickChoiceFacebookLoad", "call InfoCharacterController.AcceptName Hero");
        }

        [Fact]
        public void SdksAndAdsStartWithTheFirstScene()
        {
            AdsVideoController.rewardBasedVideo = null;
            AdsVideoController.interstitial = null;
            // Clearing the ad objects and the Firebase flag first shows that this start is what
            // sets them.
            SocialController.firebaseInitialized = false;

            Harness.Start();
            Commands.Wait(0.1f);

            Assert.True(FB.IsInitialized);
            Assert.True(AdsVideoController.rewardBasedVideo.IsLoaded());
            Assert.True(AdsVideoController.interstitial.IsLoaded());
            // The Firebase flag is polled for up to 1000 ms rather than read once.
            Assert.True(SpinWait.SpinUntil(() => SocialController.firebaseInitialized, 1000));
        }

        [Fact]
        public void LoginFailsWithoutTheSettingAndOpensChaosGateWithIt()
        {
            Begin();
            Run("call MainController.OnclickChaoGate", "call LoginDialog.LoginWithFacebook");
            // Without GAME_SIGNIN_USER the Facebook login fails: isLogin stays 0 and the dialog
            // stays open.
            Assert.Equal(0, (int)GameManager.isLogin);
            Assert.NotNull(Find<LoginDialog>());

            Environment.SetEnvironmentVariable("GAME_SIGNIN_USER", "gg7");
            Run("call LoginDialog.LoginWithGoogle");
            Assert.Equal(3, (int)GameManager.isLogin);
            Assert.Equal("gg7", GameManager.userId);
            Assert.Null(Find<LoginDialog>());
            // With the variable set, the Google login sets isLogin to 3 and userId to the given
            // account, closes the dialog and opens the chaos gate.
            Assert.NotNull(Find<ChaoGateController>());
        }

        [Fact]
        public void CloudSaveUploadsAndDownloadRestoresTheOldFigures()
        {
            Begin("fb42");
            GameManager.totalGem = 300;
            Register();
            Run("call InfoCharacterController.Confirm");
            // The upload with 300 gems must show the success message.
            Assert.True(Shown("Notification/saveDataServerSuccess"));

            GameManager.totalGem = 999;
            Run("call InfoCharacterController.DownloadDataUser", "call InfoCharacterController.ClickChoiceFacebookLoad");
            // Gems are raised to 999 locally, yet the download shows the server's 300.
            Assert.Equal("300", Find<InfoCharacterController>()._diamondServer.text);
            Run("call InfoCharacterController.Confirm");

            Assert.Equal(300, (int)GameManager.totalGem);
            // Confirming the download restores 300 and stays on Main.
            Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Theory]
        [InlineData(198000, "0")]
        [InlineData(198001, "1")]
        public void UploadFlagsTheAccountPast198000Gems(int gems, string isBlock)
        {
            Begin("fb42");
            Register();
            GameManager.totalGem = gems;
            Run("call InfoCharacterController.Confirm");
            // The flag is read as JSON text from the server's file: 198000 gems store "0", one
            // more stores "1".
            Assert.Contains("\"isBlock\":\"" + isBlock + "\"", File.ReadAllText(_serverFile));
        }

        [Fact]
        public void ServerErrorReplyShowsANetworkProblemAndLoadsOrSavesNothing()
        {
            Begin("fb42");
            // Unparseable server data makes the server reply with an error.
            File.WriteAllText(_serverFile, "broken");
            GameManager.totalGem = 5;
            Run("call MainController.BtnBack 9", "call InfoCharacterController.DownloadDataUser",
                "call InfoCharacterController.ClickChoiceFacebookLoad", "call InfoCharacterController.Confirm");
            Assert.True(Shown("Notification/networkProblems"));
            // Gems stay at 5, so the failed download loaded nothing.
            Assert.Equal(5, (int)GameManager.totalGem);

            Run("call InfoCharacterController.UploadDataUser", "call InfoCharacterController.Confirm");
            Assert.False(Shown("Notification/saveDataServerSuccess"));
            // The upload fails too: no success message, and the choice panel stays open.
            Assert.True(Find<InfoCharacterController>()._choiceDataServer.activeSelf);
        }

        [Fact]
        public void FollowRewardsArePaidOnce()
        {
            Begin();
            GameManager.totalGem = 0;
            GameManager._collectFanpage = GameManager._collectGroup = 0;
            Run("call MainController.OnclickSocial", "call DialogSocial.CollectFanpage", "call DialogSocial.CollectFanpage",
                "call DialogSocial.CollectGroup");
            DialogSocial social = Find<DialogSocial>();
            // One doubled fanpage tap and one group tap pay 150 gems in total; the repeated
            // fanpage tap adds nothing.
            Assert.Equal(150, (int)GameManager.totalGem);
            Assert.Equal(ScriptLocalization.Get("UIText/txt_Collected"), social._txtCollectFanpage.text);
        }

        [Fact]
        public void CommentLikesAreSentAndKept()
        {
            Begin();
            GameManager._listLikeComment.Clear();
            GameManager._listDislikeComment.Clear();
            Run("call MainController.BtnBack 0", "call SystemHeroController.OnclickBtnShowComment");
            // The comment list's link to the hero screen is set by hand before the taps.
            Find<CommentListController>()._systemHero = Find<SystemHeroController>();
            Run("call CommentListController.OnclickLike 5", "call CommentListController.OnclickDislike 6",
                "call CommentListController.OnclickBack", "wait 0.1");

            Assert.Contains(5, GameManager._listLikeComment);
            Assert.Contains(6, GameManager._listDislikeComment);
            Assert.Empty(CommentListController._listLike);
            // Back sends the pending likes: the static _listLike empties, and the server's file
            // records one like for comment 5.
            Assert.Contains("\"likes\":{\"5\":1}", File.ReadAllText(_serverFile));
        }

        [Fact]
        public void PurchaseRefusedByTheStoreGrantsNothing()
        {
            Begin();
            GameManager.levelHero[7] = 0;
            // Hero 7 at level 0 and the starting balances are recorded, so any grant would show.
            int gems = GameManager.totalGem, tokens = GameManager.totalAncientToken;
            Run("call MainController.BtnBack 2", "call ShopBundle.OnclickBuyFishBone", "call ShopBundle.OnclickBuyMaterial 3",
                "call ShopBundleHero.OnclickBuyBundle 3", "call ShopBundleHero.OnclickOK");
            // With StoreStandIn.Paid false the buys are refused; the success callbacks are then
            // called directly and must still grant nothing.
            Run("call ShopBundle.BuyKamardierSuccess", "call ShopBundle.AfterBuyBundleMaterial 2", "call ShopBundle.AfterBuyBundleMaterial 03",
                "call ShopBundleHero.BuySuccessBundleSoulGuardian");
            Assert.Equal(gems, (int)GameManager.totalGem);
            Assert.Equal(tokens, (int)GameManager.totalAncientToken);
            Assert.Equal(0, GameManager.levelHero[7]);
        }

        [Fact]
        public void PaidOneTimePackIsGrantedOnce()
        {
            Begin();
            GameManager.levelHero[7] = 0;
            int gems = GameManager.totalGem;
            Run("call MainController.BtnBack 2");
            // Paid is set only for the two buys and reset in finally, so a failing call cannot
            // leave later tests with paid purchases.
            StoreStandIn.Paid = true;
            try
            {
                Run("call ShopBundle.OnclickBuyFishBone", "call ShopBundle.OnclickBuyFishBone");
            }
            finally
            {
                StoreStandIn.Paid = false;
            }
            // Two buys grant once: 500 gems, hero 7 raised to level 1, and the pack's button
            // hidden.
            Assert.Equal(gems + 500, (int)GameManager.totalGem);
            Assert.Equal(1, GameManager.levelHero[7]);
            Assert.False(Find<ShopBundle>().PackFishBone.activeSelf);
        }

        [Fact]
        public void RewardedVideoDoublesTheDailyReward()
        {
            Begin();
            int day = GameManager._saveLoginEvent;
            GameManager.BonusDailyRewards[day] = 0;
            int gems = GameManager.totalGem;
            Run("call MainController.OnclickEvent", "call DailyRewards.OnclickCollectX2");
            DailyRewards daily = Find<DailyRewards>();
            // The gem table wraps by day modulo its length; for example, day 9 of a 7-entry table
            // pays gemDay[2], doubled here, and marks the day with 1.
            Assert.Equal(gems + 2 * daily.gemDay[day % daily.gemDay.Length], (int)GameManager.totalGem);
            Assert.Equal(1, GameManager.BonusDailyRewards[day]);
        }
    }
}
