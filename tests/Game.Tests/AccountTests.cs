/*
 * Drives the game client through the Playing harness's typed lines, against the in-process
 * GameServer.World, and checks both the client's side (LocalCache, the labels shown, persisted
 * files) and the server's gamer. The static helpers chain waits and taps. Window and Message hold
 * each step until its object is shown and no server reply is pending, so a line never hits a
 * window that is still filling. Tests share static state: ChameleonSDK.SwitchUserId,
 * LocalCache.serverID and GameClient's reconnect fields. The tests that change these put them back
 * in finally blocks so later tests start from the defaults. Main-city taps need EnterMainCity
 * first, and LOGIN-scene taps need it not yet called.
 */
using System;
using System.Collections.Generic;
using chameleon;
using COTK;
using COTK.Game;
using CYMEZO.Client;
using CYMEZO.Game;
using CYMEZO.Scene;
using CYMEZO.Utils;
using DrasaNia.Framework;
using model;
using UnityEngine;
using utils;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The account's jobs by taps, answered by the server stand-in: the nickname, the player info, the settings, the
    /// logout and switch of account, the choice of server, registering, the reconnect, the level-up and the energy
    /// that comes back over time.
    /// </summary>
    public class AccountTests
    {
        /// <summary>
        /// VILLAGE, INITER and LOGIN are full hierarchy paths, while the pop-up names are bare
        /// "(Clone)" names that GameObject.Find matches anywhere in the scene.
        /// </summary>
        const string VILLAGE = "UIRoot/UICamera/Anchor center/FarmMenuControl/villagePanel";
        const string INFO = "PopMainPlayerInfoMenu(Clone)";
        const string NICKNAME = "PopMainNickNameMenu(Clone)";
        const string MSGBOX = "UIGeneralMsgBox(Clone)";
        const string SETTING = "PopMainSettingMenu(Clone)";
        const string INITER = "UIRoot/UICamera/Anchor center/GameIniter";
        const string LOGIN = "UIRoot/UICamera/Anchor center/LoginMenuBehavior";

        /// <summary>
        /// Waits for both the object and the end of WaitingManager's wait, so the component comes
        /// back only once no request is outstanding; the object is looked up again after the wait
        /// because the lambda's result is not kept.
        /// </summary>
        static T Window<T>(string name) where T : Component
        {
            Playing.Until(() => GameObject.Find(name) != null && !WaitingManager.getInstance().isWaiting());
            return GameObject.Find(name).GetComponent<T>();
        }

        /// <summary>The message box's text, then its button that closes it: its one button, or the yes of a yes/no box.</summary>
        static string Message(Playing game, string button = "onCenterButtonClick")
        {
            // Message must follow a line that opens a box; it blocks until one is open.
            Playing.Until(() => Playing.Opened(MSGBOX));
            // The text is read before the button because the button's click destroys the box and
            // its label with it.
            string text = Window<UIGeneralMsgBox>(MSGBOX).stringDesc.GetComponent<UILabel>().text;
            game.Type(MSGBOX + " " + button);
            // Waiting for the box to be gone keeps the next Message call from reading this same
            // box a second time.
            Playing.Until(() => GameObject.Find(MSGBOX) == null);
            return text;
        }

        /// <summary>The player info's nickname button, a name typed into the nickname pop-up and its confirm.</summary>
        static void Rename(Playing game, string name)
        {
            game.Type(INFO + " onNickNameClick");
            // The name is typed only once the pop-up's input holds a value, so typing happens
            // after the pop-up has filled its field.
            Playing.Until(() => GameObject.Find(NICKNAME) != null && GameObject.Find(NICKNAME).GetComponent<PopMainNickNameMenu>().InputName.value != string.Empty);
            game.Type(NICKNAME + "/InputName OnInput " + name);
            game.Type(NICKNAME + " onConfirmClick");
        }

        static string NewName()
        {
            // Guid "N" format is 32 hex digits, so "N" plus the first 8 gives a 9-character name,
            // e.g. "N3f9a01bc"; that fits the 2-to-10 length the client checks and makes each
            // test's name distinct.
            return "N" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        [Fact]
        public void TheNicknamePopUpRenamesTheGamerOnceFree()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                game.Type(VILLAGE + " onPlayerInfoClick");
                PopMainPlayerInfoMenu info = Window<PopMainPlayerInfoMenu>(INFO);
                string name = NewName();
                Rename(game, name);
                // Both the cache and the open info window must show the new name before the
                // village label and the server are checked.
                Playing.Until(() => LocalCache.Gamer.Name == name && info.LabelNickName.text == name);
                UIVillage village = GameObject.Find("FarmMenuControl").GetComponent<FarmUIManager>().village;
                Assert.Equal(name, village.labelUserName.text);
                Gamer made = GameServer.World.FindGamer(game.User);
                Assert.Equal(name, made.Name);
                // The first rename is the free one and is counted, so a later rename falls into
                // the paid case.
                Assert.Equal(1, LocalCache.Gamer.ModifyNameTimes);
            }
        }

        [Fact]
        public void ANicknameTakenTooShortOrPastTheFreeChangeWithoutGemsIsRefused()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                Gamer made = GameServer.World.FindGamer(game.User);
                string taken = NewName();
                // A second gamer under a random account id holds the name the rename will try, so
                // the server's duplicate check is what refuses it.
                GameServer.World.CreateGamer("other-" + Guid.NewGuid().ToString("N"), taken);
                game.Type(VILLAGE + " onPlayerInfoClick");
                Window<PopMainPlayerInfoMenu>(INFO);
                // The name before any refused rename, to prove the refusals leave it unchanged on
                // the server.
                string name = made.Name;

                // The client's own length check (MenuData's 2 to 10).
                Rename(game, "A");
                // "A" is 1 character, under the 2-character minimum, so the client refuses it
                // without asking the server.
                Assert.Equal(LanguageCache.Get("TXT_ERROR_NAMELENGTH"), Message(game));
                // The server's: another gamer's name.
                Rename(game, taken);
                // The duplicate-name refusal comes in a yes/no box, closed by its left button.
                Assert.Equal(LanguageCache.Get("TXT_ERROR_NAMESAME"), Message(game, "onLeftButtonClick"));
                Assert.Equal(name, made.Name);

                // The free change, then one that costs gems the gamer does not have.
                string renamed = NewName();
                Rename(game, renamed);
                Playing.Until(() => LocalCache.Gamer.Name == renamed);
                // After the free change, a second rename opens the resource-buy window instead of
                // renaming; using it without enough RMB yields the not-enough message.
                Rename(game, NewName());
                Window<PopArenaBuyTimes>("PopMainResourceBuy(Clone)");
                game.Type("PopMainResourceBuy(Clone) onUseClick");
                Assert.Equal(LanguageCache.Get(GameValueType.RMB.ToString()) + TxtConstants.TXT_NOT_ENGOUGH_RESOURCE, Message(game));
                Assert.Equal(renamed, made.Name);
                // The paid attempt failed, so the server's count of name changes stays at the
                // single free one.
                Assert.Equal(1, made.ExtraData.ModifyNameTimes);
            }
        }
        [Fact]
        public void ThePlayerInfoShowsTheGamersNameIdLevelAndExp()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                Gamer made = GameServer.World.FindGamer(game.User);
                game.Type(VILLAGE + " onPlayerInfoClick");
                PopMainPlayerInfoMenu info = Window<PopMainPlayerInfoMenu>(INFO);
                Assert.Equal(made.Name, info.LabelNickName.text);
                Assert.Equal(game.User, info.LabelID.text);
                Assert.Equal(made.Level.ToString(), info.LabelLv.text);
                int levelExp = Calculation.Instance().GetLevelExp(made.Level, ExpType.Gamer, null, 100);
                int nextExp = Calculation.Instance().GetLevelExp(made.Level + 1, ExpType.Gamer, null, 100);
                // The label shows exp gained inside the current level over that level's span; e.g.
                // thresholds 100 for this level and 250 for the next with 130 exp give "30/150".
                Assert.Equal((made.CoreData.Exp - levelExp) + "/" + (nextExp - levelExp), info.LabelExp.text);
            }
        }

        [Fact]
        public void SoundAndMusicTurnedOffStayOffOverARestartAndAboutAndFAQOpen()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                game.Type(VILLAGE + " onConfigClick");
                Window<PopMainSettingMenu>(SETTING);
                game.Type(SETTING + " onSoundOffClick");
                game.Type(SETTING + " onMusicOffClick");
                // isMute(true) is the sound and isMute(false) the music, as the sound-on check
                // below tells them apart.
                Assert.True(AudioManager.getInstance().isMute(true));
                Assert.True(AudioManager.getInstance().isMute(false));
                game.Type(SETTING + " onAboutClick");
                Window<PopMainSettingMenu>("PopMainAboutMenu(Clone)");
                game.Type("PopMainAboutMenu(Clone) onCloseClick");
                Playing.Until(() => GameObject.Find("PopMainAboutMenu(Clone)") == null);
                game.Type(SETTING + " onFAQClick");
                PopMainReportMenu faq = Window<PopMainReportMenu>("PopMainFaqMenu(Clone)");
                // The FAQ window is taken as filled once its list root holds one child.
                Playing.Until(() => faq.listRoot.transform.childCount == 1);

                // The restart checks that both mutes come back from persisted settings, not from
                // the running session.
                game.Restart();
                Assert.True(AudioManager.getInstance().isMute(true));
                Assert.True(AudioManager.getInstance().isMute(false));
                game.EnterMainCity();
                game.Type(VILLAGE + " onConfigClick");
                Window<PopMainSettingMenu>(SETTING);
                game.Type(SETTING + " onSoundOnClick");
                Assert.False(AudioManager.getInstance().isMute(true));
                // The two settings are persisted in different forms: sound as "true" once turned
                // back on, music still as "off".
                Assert.Equal("true", utils.PersistFileUtils.loadFile(MenuData.SOUNDON));
                Assert.Equal("off", utils.PersistFileUtils.loadFile(MenuData.MUSICON));
            }
        }
        [Fact]
        public void LogoutSwitchesToAnotherAccountThatThenPlaysInTheSameRun()
        {
            // A fresh account id, so the switch logs in a gamer that did not exist before.
            string other = "switch-" + Guid.NewGuid().ToString("N");
            using (Playing game = new Playing())
            {
                try
                {
                    game.EnterMainCity();
                    Gamer first = GameServer.World.FindGamer(game.User);
                    // The account the player picks on the SDK's switch-account screen.
                    ChameleonSDK.SwitchUserId = other;
                    game.Type(VILLAGE + " onConfigClick");
                    Window<PopMainSettingMenu>(SETTING);
                    game.Type(SETTING + " onLogoutClick");
                    // The logout first returns to LOGIN with the cached gamer cleared; the SDK's
                    // switch then logs in the other account.
                    Playing.Until(() => Application.loadedLevel == (int)SceneType.LOGIN && LocalCache.Gamer == null);
                    Playing.Until(() => VarHolder.UserID == other && VarHolder.Logined && !WaitingManager.getInstance().isWaiting());
                    // The server sees the first gamer's connection closed by the logout.
                    Assert.True(first.IsDisconnect);

                    game.EnterMainCity();
                    Assert.Equal(GameServer.World.FindGamer(other).GamerID, LocalCache.Gamer.GamerID);
                    Assert.NotEqual(first.GamerID, LocalCache.Gamer.GamerID);
                }
                finally
                {
                    // Cleared so a later test's logout does not switch to this account.
                    ChameleonSDK.SwitchUserId = null;
                }
            }
        }
        /// <summary>The LOGIN scene's server button, then a server of its list.</summary>
        static void ChooseServer(Playing game, int index)
        {
            // The menu is taken before the click so its activeSelf can be polled both while it
            // opens and after it closes.
            PopLoginServerMenu menu = GameObject.Find("GameIniter").GetComponent<GameIniter>().loginServerMenu;
            game.Type(INITER + " OnLoginServerClick");
            // Two list items means both the default server and the one ServerTests.Second added
            // are listed; index 1 is the second.
            Playing.Until(() => menu.gameObject.activeSelf && menu.listRoot.transform.childCount == 2);
            game.Type(INITER + "/loginServerMenu onServerItemClick " + index);
            Playing.Until(() => !menu.gameObject.activeSelf);
        }

        [Fact]
        public void TheChosenServerIsKeptOverARestartAndTheLoginGoesToIt()
        {
            using (Playing game = new Playing())
            {
                try
                {
                    int secondPort;
                    // Starts the second server and gives back its port, which the login is later
                    // expected to use.
                    ServerTests.Second(out secondPort);
                    ChooseServer(game, 1);
                    // The chosen index is persisted as "1" in bin002.dat, which is what the
                    // restart reads back.
                    Assert.Equal("1", PersistFileUtils.loadFile("bin002.dat"));

                    game.Restart();
                    GameIniter initer = GameObject.Find("GameIniter").GetComponent<GameIniter>();
                    // After the restart the LOGIN scene names server 1 as the last one used.
                    Assert.Equal(initer.serverList.items[1], initer.serverLastName.text);
                    game.EnterMainCity();
                    Assert.Equal(secondPort, GameClient.Instance().ServerPort);
                    Assert.Equal(GameServer.World.FindGamer(game.User).GamerID, LocalCache.Gamer.GamerID);
                }
                finally
                {
                    // Puts the client's server choice back to the first server for the tests that
                    // follow.
                    LocalCache.serverID = 0;
                }
            }
        }

        [Fact]
        public void ALoginToAClosedServerShowsTheStopServerHint()
        {
            int secondPort;
            // The second server is taken before the game starts so it can be closed and reopened
            // around the login.
            GameServer.Server second = ServerTests.Second(out secondPort);
            using (Playing game = new Playing())
            {
                try
                {
                    second.Closed = true;
                    ChooseServer(game, 1);
                    Engine.PressKey(KeyCode.Return);
                    // CoreDispatcher.Error's maintenance box, then its error-code box over it.
                    Assert.Equal(TxtConstants.TXT_ERRORCODE + "100\n" + LanguageCache.Get("Exception_ServerOffline"), Window<UIGeneralMsgBox>(MSGBOX).stringDesc.GetComponent<UILabel>().text);
                    Assert.Equal(TxtConstants.TXT_SERVERINVALID, LanguageCache.Get("Exception_ServerOffline"));
                    // No gamer was created for the account, so the closed server refused the login
                    // before any gamer was made.
                    Assert.Null(GameServer.World.FindGamer(game.User));
                }
                finally
                {
                    second.Closed = false;
                    LocalCache.serverID = 0;
                }
            }
        }
        /// <summary>The register pop-up's three fields as the player types them, then its confirm.</summary>
        static void FillRegister(Playing game, string name, string password)
        {
            // Name, password and its repeat get the same password, so only the name and password
            // rules can refuse.
            game.Type(LOGIN + "/registerMenu/InputName OnInput " + name);
            game.Type(LOGIN + "/registerMenu/InputPsw OnInput " + password);
            game.Type(LOGIN + "/registerMenu/InputPswRe OnInput " + password);
            game.Type(LOGIN + "/registerMenu onConfirmClick");
        }

        static void OpenRegister(Playing game)
        {
            game.Type(LOGIN + " GuiRegisterButtonClick");
            PopLoginRegisterMenu menu = GameObject.Find(LOGIN).GetComponent<LoginMenuBehavior>().registerMenu;
            // Lines for the register pop-up are typed only once it is active.
            Playing.Until(() => menu.gameObject.activeSelf);
        }

        [Fact]
        public void TwoAccountsRegisteredAreKeptInTheUserList()
        {
            using (Playing game = new Playing())
            {
                // Each name is "u" plus 10 hex digits, 11 characters, unique per run.
                string first = "u" + Guid.NewGuid().ToString("N").Substring(0, 10), second = "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
                OpenRegister(game);
                FillRegister(game, first, "password1");
                Assert.Equal(TxtConstants.TXT_REG_SUCCESS, Message(game));
                // A successful register hides the pop-up, so OpenRegister is needed again for the
                // second account.
                Assert.False(GameObject.Find(LOGIN).GetComponent<LoginMenuBehavior>().registerMenu.gameObject.activeSelf);
                OpenRegister(game);
                FillRegister(game, second, "password2");
                Assert.Equal(TxtConstants.TXT_REG_SUCCESS, Message(game));
                // userList holds the accounts in register order, comma-separated, each as name|MD5
                // of its password.
                Assert.Equal(first + "|" + EncryptHelper.MD5Text("password1", true) + "," + second + "|" + EncryptHelper.MD5Text("password2", true),
                    PersistFileUtils.loadFile("userList"));

                // The login goes on as before.
                game.EnterMainCity();
            }
        }

        [Fact]
        public void AShortNameOrPasswordOrATakenNameIsNotRegistered()
        {
            using (Playing game = new Playing())
            {
                string name = "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
                OpenRegister(game);
                FillRegister(game, name, "password1");
                Message(game);

                OpenRegister(game);
                // An empty name is refused, and the pop-up stays open, so the next fills go in
                // without reopening it.
                FillRegister(game, "", "password1");
                Assert.Equal(TxtConstants.TXT_REG_LENGTHUSERNAME, Message(game));
                // The "abc" prefix keeps the name unused, so only the 5-character "short" password
                // is at fault.
                FillRegister(game, "abc" + name, "short");
                Assert.Equal(TxtConstants.TXT_REG_LENGTHPSW, Message(game));
                // The name already registered is refused in a yes/no box, closed by its left
                // button.
                FillRegister(game, name, "password2");
                Assert.Equal(TxtConstants.TXT_REG_DUPLICATEUSERNAME, Message(game, "onLeftButtonClick"));
                // Only the first registration is in the list; none of the refused ones were saved.
                Assert.Equal(name + "|" + EncryptHelper.MD5Text("password1", true), PersistFileUtils.loadFile("userList"));
            }
        }
        [Fact]
        public void ARequestAfterTheConnectionDroppedReconnectsAndIsSentAgain()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                Gamer made = GameServer.World.FindGamer(game.User);
                game.Type(VILLAGE + " onPlayerInfoClick");
                Window<PopMainPlayerInfoMenu>(INFO);
                // The connection before the drop, kept to prove the reconnect made a new one.
                SocketToken dropped = made.SocketToken;
                // The network drops the connection.
                dropped.Connection.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                Playing.Until(() => GameClient.Instance().IsClosed && made.IsDisconnect);

                string name = NewName();
                // The rename is the first request after the drop; it triggers the reconnect and is
                // sent again once connected.
                Rename(game, name);
                Playing.Until(() => LocalCache.Gamer.Name == name && !WaitingManager.getInstance().isWaiting());
                Assert.Equal(name, made.Name);
                Assert.NotSame(dropped, made.SocketToken);
                Assert.False(made.IsDisconnect);
                // A reconnect that succeeds counts the tries from 0 again.
                Assert.Equal(0, GameClient.Instance().ReconnectTimes);
            }
        }
        [Fact]
        public void ExpThatRaisesTheLevelShowsTheLevelUpThenWhatTheLevelUnlocks()
        {
            // The server apart, as its own process: its rules read what its own start initialized, not the Player's.
            int port;
            // The server assembly is loaded on its own, so its types are reached by reflection and
            // its gamer through dynamic.
            System.Reflection.Assembly server = ServerTests.Apart(out port);
            Type world = server.GetType("GameServer.World");
            using (Playing game = new Playing(port: port))
            {
                // A gamer past the tutorial: the unlocks show once it is over.
                dynamic made = world.GetMethod("CreateGamer").Invoke(null, new object[] { game.User, NewName() });
                made.ExtraData.LastGuideStep = IntroductionStep.FINISH;
                game.EnterMainCity();
                int energy = made.PvEData.Energy;
                // Level 15 opens the arena (DeblockSource 1). The exp comes as a job's answer pays it (a battle's result).
                int exp = Calculation.Instance().GetLevelExp(15, ExpType.Gamer, null, 100) - made.CoreData.Exp;
                System.Reflection.MethodInfo gainExp = server.GetType("GameServer.Answers").GetMethod("GainExp");
                // The reply collection's type is taken from GainExp's fourth parameter, as the
                // separate assembly's type cannot be named here.
                dynamic replies = Activator.CreateInstance(gainExp.GetParameters()[3].ParameterType);
                gainExp.Invoke(null, new object[] { made, exp, 0, replies });
                // The replies GainExp filled are pushed to the client as if they answered a
                // request.
                world.GetMethod("Push").Invoke(null, new object[] { made, replies.ToArray() });

                PopMainLevelUpMenu levelUp = Window<PopMainLevelUpMenu>("PopMainLevelUpMenu(Clone)");
                // The energy restored by the levels from 1 to 15, which the pop-up adds to the
                // energy held before.
                int restored = Calculation.Instance().GetGamerLevelUpRestoreEnergy(1, 15);
                // The colour tags mark the new level in green, as "old->[00ff00]new[-]".
                Assert.Equal("1->[00ff00]15[-]", levelUp.LabelLv.text);
                Assert.Equal(energy + "->[00ff00]" + (energy + restored) + "[-]", levelUp.LabelEnergy.text);
                Assert.Equal(15, (int)made.Level);
                UIVillage village = GameObject.Find("FarmMenuControl").GetComponent<FarmUIManager>().village;
                Playing.Until(() => village.labelPlayerLv.text == "15");
                // Its close is taken once its text shows.
                Playing.Until(() =>
                {
                    // The close is typed again on each poll until the pop-up is gone, as a click
                    // before its text shows is not taken.
                    game.Type("PopMainLevelUpMenu(Clone) onCloseClick");
                    return GameObject.Find("PopMainLevelUpMenu(Clone)") == null;
                });

                PopMainLevelUpMenu unlock = Window<PopMainLevelUpMenu>("PopMainLevelUpUnlockMenu(Clone)");
                // After the level-up pop-up closes, the unlock pop-up names DeblockSource 1.
                Assert.Equal(SourceCache<DeblockSource>.GetSource(1).Name, unlock.labelDesc.text);
            }
        }

        [Fact]
        public void EnergyComesBackOverTimeWithTheTick()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                Gamer made = GameServer.World.FindGamer(game.User);
                int maxEnergy = Calculation.Instance().GetMaxEnergy(made.Level);
                // Energy spent, and three restore durations and a half gone since the next restore was due.
                made.PvEData.Energy = maxEnergy - 10;
                // With the restore due 3.5 durations ago, points fall due at -3.5, -2.5, -1.5 and
                // -0.5 durations: 4 points, so max-10 becomes max-6 and the next is due half a
                // duration ahead.
                made.PvEData.NextEnergyRestoreTime = DateTime.Now.AddSeconds(-3.5 * GlobalVar.EnergyRestoreDuration);

                // The main city's tick, every 30 seconds.
                UIVillage village = GameObject.Find("FarmMenuControl").GetComponent<FarmUIManager>().village;
                Playing.Until(() => village.labelPhysicalPower.text == (maxEnergy - 6) + "/" + maxEnergy, 0.5f);
                Assert.Equal(maxEnergy - 6, LocalCache.Gamer.Energy);
                // The client takes the server's next restore time as it is.
                Assert.Equal(made.PvEData.NextEnergyRestoreTime, LocalCache.Gamer.NextEnergyRestoreTime);
                Assert.True(LocalCache.Gamer.NextEnergyRestoreTime > DateTime.Now);

                // The energy pop-up: full once the next point and the five after it have come.
                game.Type(VILLAGE + " onPhySliderClick");
                PopMainPhyMenu energy = Window<PopMainPhyMenu>("PopMainPhyMenu(Clone)");
                // Max-6 needs 6 points: the next one and five after it, so full comes 5 durations
                // after the next restore time.
                string full = LocalCache.Gamer.NextEnergyRestoreTime.AddSeconds(5 * GlobalVar.EnergyRestoreDuration).ToShortTimeString();
                Playing.Until(() => energy.LabelFull.text == full);
            }
        }
        [Fact]
        public void FromTheFifthFailedReconnectTheGameAsksForANewLogin()
        {
            using (Playing game = new Playing())
            {
                // The client is taken outside the try so the finally block can reset its reconnect
                // state even if the test fails early.
                GameClient client = GameClient.Instance();
                try
                {
                    game.EnterMainCity();
                    Gamer made = GameServer.World.FindGamer(game.User);
                    game.Type(VILLAGE + " onPlayerInfoClick");
                    Window<PopMainPlayerInfoMenu>(INFO);
                    // The server is gone: the connection drops and its address answers no more.
                    client.ServerPort = ServerTests.FreePort();
                    made.SocketToken.Connection.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                    Playing.Until(() => client.IsClosed);

                    // The rename finds the connection gone: the first try. Each try's reply times out, and the dialog's
                    // yes is the next try; the fifth asks for a new login, whose yes goes back to the LOGIN scene.
                    Rename(game, NewName());
                    for (int times = 1; times <= 5; times++)
                    {
                        // Each try's box is read only once the client's count has reached that
                        // try.
                        Playing.Until(() => client.ReconnectTimes == times);
                        string text = Window<UIGeneralMsgBox>(MSGBOX).stringDesc.GetComponent<UILabel>().text;
                        // Tries 1 to 4 show the timeout box; the fifth shows the new-login box.
                        Assert.Equal(times < 5 ? TxtConstants.TXT_CONNECTTIMEOUT : TxtConstants.TXT_RELOGIN, text);
                        game.Type(MSGBOX + " onLeftButtonClick");
                        // Either the box closes or its text changes, so the next round does not
                        // read the same box again.
                        Playing.Until(() => GameObject.Find(MSGBOX) == null || GameObject.Find(MSGBOX).GetComponent<UIGeneralMsgBox>().stringDesc.GetComponent<UILabel>().text != text);
                    }
                    // The new login's yes returns to LOGIN with the cached gamer cleared and the
                    // scene switcher finished.
                    Playing.Until(() => Application.loadedLevel == (int)SceneType.LOGIN && LocalCache.Gamer == null
                        && GameObject.Find("SceneSwitcher(Clone)") == null);
                }
                finally
                {
                    // What a new start has (the box asks the player to quit the game and log in again): the requests held
                    // for a reconnect are gone; only a reconnect that succeeds counts the tries from 0 again and ends the
                    // reconnecting, and only a reply ends the wait for one.
                    client.RequestQueue.Clear();
                    client.ReconnectTimes = 0;
                    client.IsReconnecting = false;
                    client.TimeoutTime = DateTime.MaxValue;
                }
            }
        }
    }
}
