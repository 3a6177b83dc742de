/*
 * Maps action names to string functions. PerformBackDoorAction finds one by name and passes it
 * param. An unknown name throws KeyNotFoundException from the dictionary indexer.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace MiteDex.Helper.UIBackDoor
{
    public class BackDoor
    {
        Dictionary<string, Func<string, string>> _functionsDict = new Dictionary<string, Func<string, string>>()
        {
            { "GetCurrentOSVersion", GetCurrentOSVersion},
        };

        /// <summary>
        /// Ignores its argument and returns the OS version and the device name, joined by a comma.
        /// </summary>
        private static string GetCurrentOSVersion(string arg) => Xamarin.Essentials.DeviceInfo.VersionString + "," + Xamarin.Essentials.DeviceInfo.Name;
        public string PerformBackDoorAction(string method, string param)  => _functionsDict[method].Invoke(param);
    }
}
