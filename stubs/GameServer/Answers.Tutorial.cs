// Stand-in for the game's server: the tutorial answers. SetGuideStep(step) keeps the main step the tutorial has
// reached as the gamer's LastGuideStep, which the login's GamerInfoQuery sends back as the tutorialStep. (The
// tutorial's nickname, ChangeName, is the account's answer.)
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
            switch (request.Type)
            {
                case MessageCode.SetGuideStep:
                    // (step): the ack alone answers it.
                    gamer.ExtraData.LastGuideStep = Convert.ToInt32(request.VarTable.Get(1));
                    return true;
            }
            return false;
        }
    }
}
