/*
 * Registers client-only console commands in the game's console index and wires each one to a
 * private handler. AddCommands must run before any of them can be typed. The four "shock" handlers
 * read an integer argument, turn it into a boolean, write it to one Settings option and then call
 * Menu.UpdateSettings so the menu shows the new value. Two handlers pass the raw argument text
 * straight on, one to the console and one to the browser.
 */
using UnityEngine;
namespace TorleDor.UltimatePerfomance
{
    internal static class Commands
    {
        internal static void AddCommands()
        {
            // Every command is built the same way: client side, not a variable, not runnable from
            // the server, with Call wrapping a managed lambda in an Il2Cpp Action so the game
            // console can invoke it.
            ConsoleSystem.Command readCommand = new ConsoleSystem.Command();
            readCommand.Name = "readcommand";
            readCommand.Parent = "torledor";
            readCommand.FullName = "torledor.readcommand";
            readCommand.AllowRunFromServer = false;
            readCommand.Variable = false;
            readCommand.Client = true;
            readCommand.Call = (Il2CppSystem.Action<ConsoleSystem.Arg>)(
               (ConsoleSystem.Arg arg) => ReadCommand(arg)
            );

            // The dictionary is keyed by FullName, and Add rejects a key that is already present,
            // so a second call to AddCommands fails at this first entry.
            ConsoleSystem.Index.Client.Dict.Add(readCommand.FullName, readCommand);

            ConsoleSystem.Command openLink = new ConsoleSystem.Command();
            openLink.Name = "openlink";
            openLink.Parent = "torledor";
            openLink.FullName = "torledor.openlink";
            openLink.AllowRunFromServer = false;
            openLink.Variable = false;
            openLink.Client = true;
            openLink.Call = (Il2CppSystem.Action<ConsoleSystem.Arg>)(
               (ConsoleSystem.Arg arg) => OpenLinkCommand(arg)
            );

            ConsoleSystem.Index.Client.Dict.Add(openLink.FullName, openLink);

            // Lookup uses FullName, so this command is typed as "ece.ece" whatever Parent and Name
            // hold.
            ConsoleSystem.Command Screenget = new ConsoleSystem.Command();
            Screenget.Name = "ece";
            Screenget.Parent = "ass";
            Screenget.FullName = "ece.ece";
            Screenget.AllowRunFromServer = false;
            Screenget.Variable = false;
            Screenget.Client = true;
            Screenget.Call = (Il2CppSystem.Action<ConsoleSystem.Arg>)(
               (ConsoleSystem.Arg arg) => ScreenGet(arg)
            );

            ConsoleSystem.Index.Client.Dict.Add(Screenget.FullName, Screenget);

            ConsoleSystem.Command changeGrass = new ConsoleSystem.Command();
            changeGrass.Name = "grass.shock";
            changeGrass.Parent = "torledor";
            changeGrass.FullName = "torledor.grass.shock";
            changeGrass.AllowRunFromServer = false;
            changeGrass.Variable = false;
            changeGrass.Client = true;
            changeGrass.Call = (Il2CppSystem.Action<ConsoleSystem.Arg>)(
               (ConsoleSystem.Arg arg) => ChangeGrass(arg)
            );

            ConsoleSystem.Index.Client.Dict.Add(changeGrass.FullName, changeGrass);

            ConsoleSystem.Command changeShadows = new ConsoleSystem.Command();
            changeShadows.Name = "shadows.shock";
            changeShadows.Parent = "torledor";
            changeShadows.FullName = "torledor.shadows.shock";
            changeShadows.AllowRunFromServer = false;
            changeShadows.Variable = false;
            changeShadows.Client = true;
            changeShadows.Call = (Il2CppSystem.Action<ConsoleSystem.Arg>)(
               (ConsoleSystem.Arg arg) => ChangeShadows(arg)
            );

            ConsoleSystem.Index.Client.Dict.Add(changeShadows.FullName, changeShadows);

            ConsoleSystem.Command changeOptimize = new ConsoleSystem.Command();
            changeOptimize.Name = "optimize.shock";
            changeOptimize.Parent = "torledor";
            changeOptimize.FullName = "torledor.optimize.shock";
            changeOptimize.AllowRunFromServer = false;
            changeOptimize.Variable = false;
            changeOptimize.Client = true;
            changeOptimize.Call = (Il2CppSystem.Action<ConsoleSystem.Arg>)(
               (ConsoleSystem.Arg arg) => ChangeOptimize(arg)
            );

            ConsoleSystem.Index.Client.Dict.Add(changeOptimize.FullName, changeOptimize);

            ConsoleSystem.Command changeWeather = new ConsoleSystem.Command();
            changeWeather.Name = "weather.shock";
            changeWeather.Parent = "torledor";
            changeWeather.FullName = "torledor.weather.shock";
            changeWeather.AllowRunFromServer = false;
            changeWeather.Variable = false;
            changeWeather.Client = true;
            changeWeather.Call = (Il2CppSystem.Action<ConsoleSystem.Arg>)(
               (ConsoleSystem.Arg arg) => ChangeWeathers(arg)
            );

            ConsoleSystem.Index.Client.Dict.Add(changeWeather.FullName, changeWeather);

        }

        /// <summary>
        /// Runs the whole argument text as a new client console command, so "torledor.readcommand x
        /// y" runs "x y".
        /// </summary>
        private static void ReadCommand(ConsoleSystem.Arg arg)
        {
            string command = arg.FullString;
            ConsoleSystem.Run(ConsoleSystem.Option.Client, command, null);
        }

        /// <summary>
        /// Hands the full argument string to Application.OpenURL unchanged, with no checks on its
        /// form.
        /// </summary>
        private static void OpenLinkCommand(ConsoleSystem.Arg arg)
        {
            string url = arg.FullString;
            Application.OpenURL(url);
        }


        /// <summary>
        /// The body is empty, so running "ece.ece" has no effect.
        /// </summary>
        private static void ScreenGet(ConsoleSystem.Arg arg)
        {
        }


        /// <summary>
        /// GetInt takes an argument index and a default value; here it reads index 0 (the first
        /// argument) with default 1, so a missing argument turns the option on and any number other
        /// than 1 turns it off.
        /// </summary>
        private static void ChangeGrass(ConsoleSystem.Arg arg)
        {
            Settings.GrassOption.Value = arg.GetInt(0, 1) == 1;
            // Settings are written first and the menu is refreshed afterwards, so the refresh
            // reads the new value; the other handlers keep the same order.
            Menu.UpdateSettings();

            Debug.Log("Your Cmd Run With Sucessfull!");
        }

        private static void ChangeShadows(ConsoleSystem.Arg arg)
        {
            // The default is 0 here, so unlike grass, a missing argument turns shadows off.
            Settings.ShadowsOption.Value = arg.GetInt(0, 0) == 1;
            Menu.UpdateSettings();

            Debug.Log("Your Cmd Run With Sucessfull!");
        }

        private static void ChangeOptimize(ConsoleSystem.Arg arg)
        {
            // Default 0: only an explicit 1 as the first argument turns optimisation on.
            Settings.OptimizeOption.Value = arg.GetInt(0, 0) == 1;
            Menu.UpdateSettings();

            Debug.Log("Your Cmd Run With Sucessfull!");
        }

        private static void ChangeWeathers(ConsoleSystem.Arg arg)
        {
            int value1 = arg.GetInt(1, 1);
            int value2 = arg.GetInt(0, 1);

            // The option is on only when the two arguments match: "1 1" gives on, "0 1" gives off,
            // and no arguments gives on because both defaults are 1.
            // Weather is stored in WeatherOption, and the menu refresh then shows the new
            // state.
            Settings.WeatherOption.Value = value1 == value2;
            Menu.UpdateSettings();

            Debug.Log("Your Cmd Run With Sucessfull!");
        }



    }




}
