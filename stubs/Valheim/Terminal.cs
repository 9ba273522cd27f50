// Stand-in for Valheim's console (Terminal): commands register themselves on creation; a typed line is split
// into words and run, and a command that fails prints the error line with its help text.
using System.Collections.Generic;
using UnityEngine;

public class Terminal : MonoBehaviour
{
    public static Dictionary<string, ConsoleCommand> commands = new Dictionary<string, ConsoleCommand>();
    public List<string> m_chatBuffer = new List<string>();

    public delegate bool ConsoleEventFailable(string[] args);
    public delegate List<string> ConsoleOptionsFetcher();

    public void Awake()
    {
    }

    public void TryRunCommand(string text)
    {
        string[] args = text.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (args.Length == 0) { return; }
        if (!commands.TryGetValue(args[0].ToLower(), out ConsoleCommand command))
        {
            AddString("Unknown command " + args[0]);
        }
        else if (!command.m_action(args))
        {
            AddString("Error executing command. Check parameters and context.");
            AddString("  " + command.Command + " - " + command.Description);
        }
    }

    public void AddString(string text)
    {
        m_chatBuffer.Add(text);
    }

    public class ConsoleCommand
    {
        public readonly string Command;
        public readonly string Description;
        internal readonly ConsoleEventFailable m_action;
        private readonly ConsoleOptionsFetcher m_tabOptionsFetcher;

        /// <summary>
        /// This stub ignores the flags after the action; in the game a command marked as a cheat
        /// runs only while cheats are turned on.
        /// </summary>
        public ConsoleCommand(string command, string description, ConsoleEventFailable action, bool isCheat = false, bool isNetwork = false,
            bool onlyServer = false, bool isSecret = false, bool allowInDevBuild = false, ConsoleOptionsFetcher optionsFetcher = null)
        {
            Command = command;
            Description = description;
            m_action = action;
            m_tabOptionsFetcher = optionsFetcher;
            commands[command.ToLower()] = this;
        }

        public List<string> GetTabOptions()
        {
            return m_tabOptionsFetcher?.Invoke();
        }
    }
}
