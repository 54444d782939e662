/*
 * Reply type for GameStatsEntryCommand, holding its sync time in a private DateTime field.
 */
using System;
using GameCenter.Client.Abstract;

namespace GameCenter.Client.Commands
{
    public class GameStatsEntryResponse : ICommandResponse
    {
        private DateTime _syncTime;
    }
}
