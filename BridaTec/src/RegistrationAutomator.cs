/*
 * Carries the details of one automator for registration: identity, version and serial number,
 * network addresses, host and operating system details, notes, credentials, the purchaser,
 * installer and owner, and several feature flags. ToString renders a subset of these as HTML lines
 * separated by <br>. The constructor starts most text fields as empty strings.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Net.NetworkInformation;
using System.Management;
using System.Security.Principal;
using System.Windows.Forms;

namespace BridaTec
{
    public class RegistrationAutomator
    {
        public string AutomatorId { get; set; } 
        public string Name { get; set; } 
        public bool Default { get; set; }
        public string Description { get; set; } 
        public string Settings { get; set; } 
        public string VersionNumber { get; set; } 
        public string SerialNumber { get; set; } 
        public string MacAddress1 { get; set; } 
        public string MacAddress2 { get; set; } 
        public string MacAddress3 { get; set; } 
        public string HostName { get; set; } 
        public string LocalIPv4 { get; set; } 
        public string LocalIPv6 { get; set; } 
        public string PublicIPv4 { get; set; } 
        public string PublicIPv6 { get; set; } 
        public string Ifconfig { get; set; } 
        public string PrettyHostname { get; set; } 
        public string Chassis { get; set; } 
        public string OperatingSystem { get; set; } 
        public string Kernel { get; set; } 
        public string Architecture { get; set; } 
        public string Notes { get; set; } 
        public string Requestor { get; set; } 
        public string Password { get; set; } 
        public bool NewId { get; set; } 
        /// <summary>
        /// These three may stay null. ToString prints "NA" for a null one and otherwise prints only
        /// its Email.
        /// </summary>
        public RegistrationUser Purchaser { get; set; }
        public RegistrationUser Installer { get; set; }
        public RegistrationUser Owner { get; set; }
        public string DispatchEmail { get; set; } 
        /// <summary>
        /// The initializers here and the assignments in the constructor set the same values, so
        /// either one alone gives the same starting state.
        /// </summary>
        public int RemoteApplied { get; set; } = 0;
        public bool Selectronic { get; set; } = false;  
        public bool Capstone { get; set; } = false;  
        public bool ComfoAir { get; set; } = false;  
        public bool Arvioucb { get; set; } = false;  


        /// <summary>
        /// Null text properties print as empty after their label, because string interpolation
        /// turns null into an empty string. Default, Ifconfig, Password, DispatchEmail,
        /// RemoteApplied and the four flags are left out.
        /// </summary>
        public override string ToString()
        {
            return

                $"AutomatorId: {AutomatorId}<br>" +
                $"Name: {Name}<br>" +
                $"Description: {Description}<br>" +
                $"Settings: {Settings}<br>" +
                $"VersionNumber: {VersionNumber}<br>" +
                $"HostName: {HostName}<br>" +
                $"SerialNumber: {SerialNumber}<br>" +
                $"MacAddress1: {MacAddress1}<br>" +
                $"MacAddress2: {MacAddress2}<br>" +
                $"MacAddress3: {MacAddress3}<br>" +
                $"LocalIPv4: {LocalIPv4}<br>" +
                $"LocalIPv6: {LocalIPv6}<br>" +
                $"PublicIPv4: {PublicIPv4}<br>" +
                $"PublicIPv6: {PublicIPv6}<br>" +
                $"PrettyHostname: {PrettyHostname}<br>" +
                $"Chassis: {Chassis}<br>" +
                $"OperatingSystem: {OperatingSystem}<br>" +
                $"Kernel: {Kernel}<br>" +
                $"Architecture: {Architecture}<br>" +
                $"Notes: {Notes}<br>" +
                $"NewId: {NewId}<br>" +
                $"Requestor: {Requestor}<br>" +
                $"Purchaser: {(Purchaser != null ? Purchaser.Email : "NA")}<br>" +
                $"Installer: {(Installer != null ? Installer.Email : "NA")}<br>" +
                $"Owner: {(Owner != null ? Owner.Email : "NA")}<br>" +
                $"<br>";

        }

        /// <summary>
        /// Settings, VersionNumber, Requestor, DispatchEmail and the three users are not set here
        /// and start as null. Default and NewId start as true.
        /// </summary>
        public RegistrationAutomator()
        {
            AutomatorId = "";
            Name = "";
            Default = true;
            Description = "";
            SerialNumber = "";
            MacAddress1 = "";
            MacAddress2 = "";
            MacAddress3 = "";
            HostName = "";
            LocalIPv4 = "";
            LocalIPv6 = "";
            PublicIPv4 = "";
            PublicIPv6 = "";
            Ifconfig = "";
            PrettyHostname = "";
            Chassis = "";
            OperatingSystem = "";
            Kernel = "";
            Architecture = "";
            Notes = "";
            Password = "";
            NewId = true;
            RemoteApplied = 0;
            Selectronic = false;
            Capstone = false;
            ComfoAir = false;
            Arvioucb = false;
        }

    }
}
