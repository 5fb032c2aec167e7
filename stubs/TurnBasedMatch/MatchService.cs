// Stand-in for the platform's turn-based match service (a game's server): matches are held in memory on
// this machine, and TurnReceived is raised when a turn arrives for the local player.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TurnBased
{
    public class Participant
    {
        public string PlayerId;
        public bool HasQuit;
    }

    public class Match
    {
        public readonly List<Participant> Participants = new List<Participant>();
        public Participant CurrentParticipant { get; private set; }
        public byte[] Data = new byte[0];

        public Participant LocalParticipant { get { return Participants.First(p => p.PlayerId == MatchService.LocalPlayerId); } }
        public Participant Competitor { get { return Participants.First(p => p != LocalParticipant); } }

        /// <summary>Stores the match data and hands the turn on.</summary>
        public void EndTurn(byte[] data, Participant next)
        {
            Data = data;
            CurrentParticipant = next;
            if (next == LocalParticipant && MatchService.TurnReceived != null) MatchService.TurnReceived(this);
        }

        public void QuitInTurn(Participant next)
        {
            LocalParticipant.HasQuit = true;
            CurrentParticipant = next;
        }

        public void QuitOutOfTurn() { LocalParticipant.HasQuit = true; }

        public void Remove() { MatchService.Matches.Remove(this); }
    }

    public static class MatchService
    {
        public static string LocalPlayerId = "local";
        public static readonly List<Match> Matches = new List<Match>();
        public static Action<Match> TurnReceived;

        /// <summary>A new match against the opponent, whose first turn goes to the local player.</summary>
        public static Match CreateMatch(string opponentId)
        {
            var match = new Match();
            match.Participants.Add(new Participant { PlayerId = LocalPlayerId });
            match.Participants.Add(new Participant { PlayerId = opponentId });
            Matches.Add(match);
            match.EndTurn(match.Data, match.LocalParticipant);
            return match;
        }
    }
}
