// Stand-in for the game's server: the account answers. The passport accounts that Login_Fast_New registers
// (kept in memory, a name once), the gamer's new nickname (ChangeName: a free first change, then
// GlobalVar.CostGamerChangeName gems), the exp that raises the level (GainExp, for every answer that pays exp) and
// the energy that comes back over time (at each Tick). Refusals are Fail with the GameExceptionType that
// CoreDispatcher.Error names.
using System;
using System.Collections.Generic;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace GameServer
{
    public static partial class Answers
    {
        /// <summary>
        /// The registered passport accounts: name and password.
        /// </summary>
        static Dictionary<string, string> accountTable = new Dictionary<string, string>();

        static bool AnswerAccount(Gamer gamer, RequestData request, List<Message> replies)
        {
            int ticket = request.Ticket;
            switch (request.Type)
            {
                case MessageCode.ChangeName:
                    ChangeName(gamer, request.VarTable.Get(1), ticket, replies);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Login_Fast_New(userName, password[, oldUserName]), sent before any login: a name not yet registered is
        /// kept with its password (a guest's old name is let go). The answer comes on the error channel as
        /// GamerDispatcher.RegistSuccess and CoreDispatcher.Error read it: Fail with PassportRegisterSuccess, or
        /// PassportRegisterError for a name already taken.
        /// </summary>
        static void Register(RequestData request, List<Message> replies)
        {
            string userName = request.VarTable.Get(0);
            string password = request.VarTable.Get(1);
            string oldUserName = request.VarTable.Get(2);
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password) || accountTable.ContainsKey(userName))
            {
                replies.Add(Fail(GameExceptionType.PassportRegisterError, request.Ticket));
                return;
            }
            if (!string.IsNullOrEmpty(oldUserName))
            {
                accountTable.Remove(oldUserName);
            }
            accountTable.Add(userName, password);
            Console.WriteLine("GameServer: registered " + userName);
            replies.Add(Fail(GameExceptionType.PassportRegisterSuccess, request.Ticket));
        }

        /// <summary>
        /// ChangeName(newName): a name of MenuData's length (TextUtil.getStringLength) that no other gamer has; the
        /// first change is free, a later one costs GlobalVar.CostGamerChangeName gems (DepositPay). GamerChangeName
        /// as GamerDispatcher.ChangeName reads it: Str[0] the name, Int[0] the changes made.
        /// </summary>
        static void ChangeName(Gamer gamer, string name, int ticket, List<Message> replies)
        {
            int length = string.IsNullOrEmpty(name) ? 0 : utils.TextUtil.getStringLength(name);
            if (length < MenuData.MAIN_MINNICKNAME || length > MenuData.MAIN_MAXNICKNAME)
            {
                replies.Add(Fail(GameExceptionType.CreateGamerInvalidGamerNameLength, ticket));
                return;
            }
            Gamer named = World.FindGamerByName(name);
            if (named != null && named != gamer)
            {
                replies.Add(Fail(GameExceptionType.CreateGamerGamerNameExists, ticket));
                return;
            }
            int cost = gamer.ExtraData.ModifyNameTimes > 0 ? GlobalVar.CostGamerChangeName : 0;
            if (gamer.ValueList.Get(GameValueType.RMB) < cost)
            {
                replies.Add(Fail(GameExceptionType.GamerRMBNotEnough, ticket));
                return;
            }

            if (cost > 0)
            {
                replies.Add(PayRMB(gamer, cost, ticket));
            }
            gamer.Name = name;
            gamer.ExtraData.ModifyNameTimes++;
            Message msg = new Message(GameLogType.GamerChangeName, ticket);
            msg.AddString(gamer.Name);
            msg.AddInt(gamer.ExtraData.ModifyNameTimes);
            replies.Add(msg);
        }

        /// <summary>
        /// The gamer gains exp: CoreData.GainExp raises the level by the exp table, and each level gained restores
        /// energy (Calculation.GetGamerLevelUpRestoreEnergy). GamerChangeEnergy first (Int[0] the energy, Int[1] the
        /// change), as FarmUIManager.onGamerGainExp and InBattleState show the energy as already restored; then
        /// GamerGainExp as GamerDispatcher.GainExp reads it: Int[0] the level, Int[1] the levels gained, Int[2] the
        /// exp gained, Dbl[0] the exp; then the level-up rewards the level brings (GrantLevelRewards).
        /// </summary>
        public static void GainExp(Gamer gamer, int exp, int ticket, List<Message> replies)
        {
            int fromLevel = gamer.CoreData.Level;
            int upped = gamer.CoreData.GainExp(exp, ExpType.Gamer);
            int restored = Calculation.Instance().GetGamerLevelUpRestoreEnergy(fromLevel, gamer.CoreData.Level);
            if (restored > 0)
            {
                replies.Add(ChangeEnergy(gamer, restored, ticket));
            }
            Message msg = new Message(GameLogType.GamerGainExp, ticket);
            msg.AddInt(gamer.CoreData.Level);
            msg.AddInt(upped);
            msg.AddInt(exp);
            msg.AddDouble(gamer.CoreData.Exp);
            replies.Add(msg);
            GrantLevelRewards(gamer, ticket, replies);
        }

        /// <summary>
        /// Energy below the level's most (Calculation.GetMaxEnergy) comes back as Calculation.CalculateEnergy counts it
        /// from NextEnergyRestoreTime, as FarmUIManager does (a point a GlobalVar.EnergyRestoreDuration begun), and the
        /// clock moves on by the points' durations; while it is full the clock waits. GamerEnergyRestore as
        /// GamerDispatcher.RestoreEnergy reads it (Int[0] the energy, Dat[0] the next restore) when some came back.
        /// </summary>
        static void RestoreEnergy(Gamer gamer, int ticket, List<Message> replies)
        {
            int maxEnergy = Calculation.Instance().GetMaxEnergy(gamer.Level);
            DateTime now = DateTime.Now;
            if (gamer.PvEData.Energy >= maxEnergy)
            {
                gamer.PvEData.NextEnergyRestoreTime = now.AddSeconds(GlobalVar.EnergyRestoreDuration);
                return;
            }
            int points = Calculation.Instance().CalculateEnergy(now, gamer.PvEData.NextEnergyRestoreTime, maxEnergy - gamer.PvEData.Energy);
            if (points <= 0)
            {
                return;
            }
            gamer.PvEData.Energy += points;
            gamer.PvEData.NextEnergyRestoreTime = gamer.PvEData.NextEnergyRestoreTime.AddSeconds(points * GlobalVar.EnergyRestoreDuration);
            Message msg = new Message(GameLogType.GamerEnergyRestore, ticket);
            msg.AddInt(gamer.PvEData.Energy);
            msg.AddDateTime(gamer.PvEData.NextEnergyRestoreTime);
            replies.Add(msg);
        }

        /// <summary>
        /// A closed server's answer to any request: Fail ServerOffline, which CoreDispatcher.Error shows as the server
        /// under maintenance.
        /// </summary>
        public static List<Message> Offline(RequestData request)
        {
            return new List<Message> { Fail(GameExceptionType.ServerOffline, request.Ticket), new Message(GameLogType.Success, request.Ticket) };
        }
    }
}
