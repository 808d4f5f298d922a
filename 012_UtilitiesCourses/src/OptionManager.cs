/*
 * Keeps a list of registered options and parses a command line against it. A word starting with
 * '-' that is at least two characters long must name a registered option, a value option takes the
 * following word, and every other word is kept in order as a positional argument. Lookups by name
 * give the parsed value or else the default. Usage prints only non-protected options, while Values
 * prints all of them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Utilities.CommandLine
{
    /// <summary>
    /// Command-line options of the form "-name value" and "-name"; every other word is an argument.
    /// </summary>
    public class OptionManager
    {
        /// <summary>
        /// Value stays null until Parse stores one; IsSet records that the option appeared on the
        /// command line.
        /// </summary>
        private class Option
        {
            public string Name, Description, Default, ArgName, Value;
            public bool IsFlag, IsProtected, IsSet;
        }

        private readonly List<Option> options = new List<Option>();
        private readonly List<string> arguments = new List<string>();

        public string UsageString { get; set; } = "[options]";

        public string ProgName
        {
            get
            {
                // GetEntryAssembly can return null, for instance when called from unmanaged code,
                // and the app domain's friendly name is used then.
                Assembly entry = Assembly.GetEntryAssembly();
                return entry == null ? AppDomain.CurrentDomain.FriendlyName : entry.GetName().Name;
            }
        }

        public string[] Arguments
        {
            get { return arguments.ToArray(); }
        }

        public int NumberOfArguments
        {
            get { return arguments.Count; }
        }

        public string GetArgument(int i)
        {
            return arguments[i];
        }

        /// <summary>
        /// An unknown name gives null, and a value option absent from the command line gives its
        /// default. A flag gives its Default, which AddFlag leaves null.
        /// </summary>
        public string this[string name]
        {
            get
            {
                Option option = Find(name);
                return option == null ? null : (option.IsSet ? option.Value : option.Default);
            }
        }

        public bool IsFlagOptionSet(string name)
        {
            Option option = Find(name);
            return option != null && option.IsFlag && option.IsSet;
        }

        /// <summary>
        /// Names are not checked for duplicates; Find returns the first match, so a later option
        /// with the same name is never reached.
        /// </summary>
        public void AddValue(string name, string description, string defaultValue, string argName)
        {
            options.Add(new Option { Name = name, Description = description, Default = defaultValue, ArgName = argName });
        }

        public void AddProtectedValue(string name, string description, string defaultValue, string argName)
        {
            options.Add(new Option { Name = name, Description = description, Default = defaultValue, ArgName = argName, IsProtected = true });
        }

        public void AddFlag(string name, string description)
        {
            options.Add(new Option { Name = name, Description = description, IsFlag = true });
        }

        public void AddProtectedFlag(string name, string description)
        {
            options.Add(new Option { Name = name, Description = description, IsFlag = true, IsProtected = true });
        }

        /// <summary>
        /// Returns false on an unknown option or a value option without its value.
        /// </summary>
        public bool Parse(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                // A bare "-" or any word not starting with '-' counts as an argument, while a
                // negative number like "-5" is looked up as option "5" and fails as unknown.
                if (arg.Length < 2 || arg[0] != '-')
                {
                    arguments.Add(arg);
                    continue;
                }

                // The name must match exactly, including letter case.
                Option option = Find(arg.Substring(1));
                if (option == null)
                {
                    Console.WriteLine("Unknown option " + arg);
                    return false;
                }

                if (!option.IsFlag)
                {
                    if (i + 1 >= args.Length)
                    {
                        Console.WriteLine("Option " + arg + " needs a value");
                        return false;
                    }
                    // The next word becomes the value even if it starts with '-'. If an option is
                    // given twice, the last value wins.
                    option.Value = args[++i];
                }
                option.IsSet = true;
            }

            return true;
        }

        public void Usage()
        {
            Console.WriteLine("Usage: {0} {1}", ProgName, UsageString);
            foreach (Option option in options)
            {
                if (option.IsProtected)
                {
                    continue;
                }
                if (option.IsFlag)
                {
                    Console.WriteLine("  -{0,-24} {1}", option.Name, option.Description);
                }
                else
                {
                    // The name and argument name are padded together to 24 columns.
                    Console.WriteLine("  -{0,-24} {1} (default \"{2}\")", option.Name + " " + option.ArgName, option.Description, option.Default);
                }
            }
        }

        public void Values()
        {
            foreach (Option option in options)
            {
                // Protected options are included here; flags print True or False.
                Console.WriteLine("  {0,-24} {1}", option.Name, option.IsFlag ? IsFlagOptionSet(option.Name).ToString() : this[option.Name]);
            }
        }

        private Option Find(string name)
        {
            return options.Find(o => o.Name == name);
        }
    }
}
