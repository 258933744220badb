// Stand-in for the game's server: the tutorial answers. SetGuideStep(step) keeps the main step the tutorial has
// reached as the gamer's LastGuideStep, which the login's GamerInfoQuery sends back as the tutorialStep.
// ChangeName(name), the tutorial's nickname: the first change is free, later ones cost GlobalVar's gems; a name
// another gamer has is refused.
using System;
using System.Collections.Generic;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace GameServer
{
    public static partial class Answers
    {
        static bool AnswerTutorial(Gamer gamer, RequestData request, List<Message> replies)
        {
            int ticket = request.Ticket;
            switch (request.Type)
            {
                case MessageCode.SetGuideStep:
                    // (step): the ack alone answers it.
                    gamer.ExtraData.LastGuideStep = Convert.ToInt32(request.VarTable.Get(1));
                    return true;
                case MessageCode.ChangeName:
                    ChangeName(gamer, request.VarTable.Get(1), ticket, replies);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// ChangeName(name): GamerChangeName as GamerDispatcher.ChangeName reads it (Str[0] the name, Int[0] the
        /// changes made), after the gems' DepositPay of a paid change.
        /// </summary>
        static void ChangeName(Gamer gamer, string name, int ticket, List<Message> replies)
        {
            if (World.Gamers().Exists(g => g != gamer && g.Name == name))
            {
                replies.Add(ShopFail(GameExceptionType.CreateGamerGamerNameExists, ticket));
                return;
            }
            if (gamer.ExtraData.ModifyNameTimes > 0)
            {
                int cost = GlobalVar.CostGamerChangeName;
                if (gamer.ValueList.Get(GameValueType.RMB) < cost)
                {
                    replies.Add(ShopFail(GameExceptionType.GamerRMBNotEnough, ticket));
                    return;
                }
                gamer.ValueList.Change(GameValueType.RMB, -cost);
                replies.Add(ShopDeposit(GameLogType.DepositPay, GameValueType.RMB, cost, new List<Item>(), ticket));
            }
            gamer.Name = name;
            gamer.ExtraData.ModifyNameTimes++;
            Message msg = new Message(GameLogType.GamerChangeName, ticket);
            msg.AddString(gamer.Name);
            msg.AddInt(gamer.ExtraData.ModifyNameTimes);
            replies.Add(msg);
        }
    }
}
