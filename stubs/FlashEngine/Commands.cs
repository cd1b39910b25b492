// Stand-in for the flash engine (Torritix.FlashUtility.Core), which talks to the machine's firmware.
// It simulates a machine described in SimulatedMachine.xml beside the program: its system values,
// BIOS password, image, firmware components and the engine's string table. The system values, the
// password and the strings are read from the file at each call; the components and the options are
// read once and then changed by the simulated flash process and the GUI. The power state comes from
// Windows.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using Torritix.FlashUtility.ComponentInformation;
using static Torritix.FlashUtility.Interop.COMInterop;

namespace Torritix.FlashUtility.Core
{
    public class Commands
    {
        #region Simulated machine

        /// <summary>
        /// Returned for an id or a value that the simulated machine does not hold.
        /// </summary>
        private const uint NotFound = 1;

        /// <summary>
        /// The bits of the choices that the dispatcher offers next.
        /// </summary>
        private const uint ConfirmFlag = 256;
        private const uint ExitFlag = 512;
        private const uint RestartFlag = 1024;
        private const uint UpdateFlag = 2048;
        private const uint PasswordFlag = 131072;

        /// <summary>
        /// The statuses of a component, numbered as the GUI's UpdateStatus.
        /// </summary>
        private const uint StatusProcessing = 1;
        private const uint StatusLoaded = 2;
        private const uint StatusUpdated = 3;
        private const uint StatusSkipped = 6;

        /// <summary>
        /// How long the simulated flash of one component takes, in milliseconds.
        /// </summary>
        private const int FlashStepTime = 500;

        private enum Step
        {
            Check,
            Flash,
            Done
        }

        private static Step _step = Step.Check;
        private static List<ComponentInfoItem> _components;
        private static string _options;
        private static string _givenPassword;
        private static readonly List<PowerModeChangedEventHandler> _powerWatches = new List<PowerModeChangedEventHandler>();

        private static XElement Machine
        {
            get { return XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SimulatedMachine.xml")).Root; }
        }

        private static string Value(string name)
        {
            return (string)Machine.Element(name);
        }

        private static string Message(string name)
        {
            return (string)Machine.Elements("message").FirstOrDefault(m => (string)m.Attribute("name") == name);
        }

        /// <summary>
        /// The components as the machine holds them now; read from the file on first use.
        /// </summary>
        private static List<ComponentInfoItem> Components
        {
            get
            {
                if (_components == null)
                {
                    _components = Machine.Elements("component").Select((c, i) => new ComponentInfoItem
                    {
                        Index = i,
                        Name = (string)c.Attribute("name"),
                        InstalledVersion = (string)c.Attribute("installed"),
                        NewVersion = (string)c.Attribute("new")
                    }).ToList();
                }
                return _components;
            }
        }

        private static bool HasNewerVersion(ComponentInfoItem item)
        {
            Version installed, available;
            if (Version.TryParse(item.InstalledVersion, out installed) && Version.TryParse(item.NewVersion, out available))
            {
                return available > installed;
            }
            return !string.IsNullOrEmpty(item.NewVersion) && item.NewVersion != item.InstalledVersion;
        }

        #endregion

        #region System values

        public string GetSystemModelName()
        {
            return Value("model");
        }

        public string GetBiosVersion()
        {
            return Value("biosVersion");
        }

        public string GetModelNumber()
        {
            return Value("modelNumber");
        }

        public string GetSystemServiceTag()
        {
            return Value("serviceTag");
        }

        public string GetApplicationTitle()
        {
            return Value("title");
        }

        public string GetFlashUtilityHeader()
        {
            return Value("header");
        }

        public string GetFlashUtilityDescription()
        {
            return Value("description");
        }

        public List<ComponentInfoItem> GetComponentList()
        {
            return Components.Select(c => new ComponentInfoItem { Index = c.Index, Name = c.Name, InstalledVersion = c.InstalledVersion, NewVersion = c.NewVersion }).ToList();
        }

        private static string Text(uint id)
        {
            return (string)Machine.Elements("string").FirstOrDefault(s => (uint)s.Attribute("id") == id);
        }

        public static uint GetStringResource(uint id, ref string value)
        {
            string found = Text(id);
            if (found == null)
            {
                return NotFound;
            }
            value = found;
            return (uint)ApplicationExitCode.Success;
        }

        public static uint GetImageResource(uint id, ref string path)
        {
            string file = id == 1 ? Value("image") : null;
            if (string.IsNullOrEmpty(file))
            {
                return NotFound;
            }
            path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
            return (uint)ApplicationExitCode.Success;
        }

        #endregion

        #region Power

        public bool IsSystemPowerAdapterConnected()
        {
            return SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Online;
        }

        public bool IsBatteryPresent()
        {
            BatteryChargeStatus status = SystemInformation.PowerStatus.BatteryChargeStatus;
            return status != BatteryChargeStatus.Unknown && (status & BatteryChargeStatus.NoSystemBattery) == 0;
        }

        /// <summary>
        /// The charge left, from 0 to 1.
        /// </summary>
        public float BatteryLifePercent()
        {
            return SystemInformation.PowerStatus.BatteryLifePercent;
        }

        /// <summary>
        /// Calls back whenever Windows reports a change of the power state.
        /// </summary>
        public void SetupPowerStatusWatch(Action callback)
        {
            PowerModeChangedEventHandler handler = (sender, e) => callback();
            _powerWatches.Add(handler);
            SystemEvents.PowerModeChanged += handler;
        }

        public void CleanupPowerStatusWatches()
        {
            foreach (PowerModeChangedEventHandler handler in _powerWatches)
            {
                SystemEvents.PowerModeChanged -= handler;
            }
            _powerWatches.Clear();
        }

        #endregion

        #region Options, password and exit

        public static uint GetCommandLineOptions(ref string options)
        {
            options = _options ?? Value("options") ?? string.Empty;
            return (uint)ApplicationExitCode.Success;
        }

        /// <summary>
        /// New options start the flash process again from the check.
        /// </summary>
        public static uint SetCommandLineOptions(ref string options)
        {
            _options = options;
            _step = Step.Check;
            return (uint)ApplicationExitCode.Success;
        }

        public static uint SetBiosPassword(ref string password)
        {
            _givenPassword = password;
            return (uint)ApplicationExitCode.Success;
        }

        /// <summary>
        /// 1 restarts the machine, 2 restarts it with BitLocker suspended, 258 exits without a
        /// restart. The simulated machine only logs the request.
        /// </summary>
        public static uint SetUIExitFlag(uint flag)
        {
            Trace.WriteLine("Flash utility exit flag: " + flag);
            return (uint)ApplicationExitCode.Success;
        }

        #endregion

        #region Flash process

        /// <summary>
        /// Runs the next step of the flash process, reporting through the callback as it goes, and
        /// writes the bits of the choices that follow into flag.
        /// </summary>
        public static uint FlashProcessDispatcher(ref uint flag, UI_CALLBACK_WRAPPER callback, ref FLASHCALLBACK_DATA data)
        {
            switch (_step)
            {
                case Step.Check:
                    flag = Check(callback, ref data);
                    break;

                case Step.Flash:
                    flag = Flash(callback, ref data);
                    break;

                default:
                    flag = RestartFlag | ExitFlag;
                    break;
            }
            return (uint)ApplicationExitCode.Success;
        }

        /// <summary>
        /// Lists the components. While the machine has a password that was not given right, asks
        /// for it; else offers Update where a component has a newer version.
        /// </summary>
        private static uint Check(UI_CALLBACK_WRAPPER callback, ref FLASHCALLBACK_DATA data)
        {
            Report(callback, ref data, CALLBACK_TYPE.ComponentList);

            string password = Value("password");
            bool locked = !string.IsNullOrEmpty(password) && _givenPassword != password;
            Report(callback, ref data, CALLBACK_TYPE.ConfirmMessage, message: locked ? Message("passwordRequired") : string.Empty);
            Report(callback, ref data, CALLBACK_TYPE.ErrorMessage, message: locked && _givenPassword != null ? Message("passwordWrong") : string.Empty);
            if (locked)
            {
                return ConfirmFlag | PasswordFlag | ExitFlag;
            }

            List<ComponentInfoItem> newer = Components.Where(HasNewerVersion).ToList();
            foreach (ComponentInfoItem item in Components)
            {
                Report(callback, ref data, CALLBACK_TYPE.ComponentStatus, item.Index, newer.Contains(item) ? StatusLoaded : StatusSkipped);
            }

            bool onAdapter = new Commands().IsSystemPowerAdapterConnected();
            Report(callback, ref data, CALLBACK_TYPE.WarningMessage, message: newer.Count > 0 && !onAdapter ? Message("connectAdapter") : string.Empty);
            Report(callback, ref data, CALLBACK_TYPE.InfoMessage, message: newer.Count > 0 ? Message("updateAvailable") : Message("upToDate"));
            if (newer.Count == 0)
            {
                return ExitFlag;
            }

            _step = Step.Flash;
            return UpdateFlag | ExitFlag;
        }

        /// <summary>
        /// Flashes each component that has a newer version: Processing, then Updated with the new
        /// version installed.
        /// </summary>
        private static uint Flash(UI_CALLBACK_WRAPPER callback, ref FLASHCALLBACK_DATA data)
        {
            List<ComponentInfoItem> newer = Components.Where(HasNewerVersion).ToList();
            Report(callback, ref data, CALLBACK_TYPE.InfoMessage, message: string.Empty);

            for (int i = 0; i < newer.Count; i++)
            {
                ComponentInfoItem item = newer[i];
                Report(callback, ref data, CALLBACK_TYPE.ComponentStatus, item.Index, StatusProcessing);
                Report(callback, ref data, CALLBACK_TYPE.Progress, progress: (uint)i, total: (uint)newer.Count, message: string.Format(Message("flashing"), item.Name));
                Thread.Sleep(FlashStepTime);
                item.InstalledVersion = item.NewVersion;
                Report(callback, ref data, CALLBACK_TYPE.ComponentStatus, item.Index, StatusUpdated);
            }

            Report(callback, ref data, CALLBACK_TYPE.Progress, progress: (uint)newer.Count, total: (uint)newer.Count, message: Message("flashed"));
            Report(callback, ref data, CALLBACK_TYPE.PostUpdateInfoMessage, message: Message("restartRequired"));
            _step = Step.Done;
            return RestartFlag | ExitFlag;
        }

        private static void Report(UI_CALLBACK_WRAPPER callback, ref FLASHCALLBACK_DATA data, CALLBACK_TYPE type, int index = 0, uint status = 0, uint progress = 0, uint total = 0, string message = null)
        {
            data.Type = type;
            data.Index = index;
            data.Status = status;
            data.Progress = progress;
            data.ProgressTotal = total;
            data.Message = message;
            callback.Callback(ref data);
        }

        #endregion
    }
}
