/*
 * Holds a stored phone number string and parses it on demand. It splits the string into a main
 * number and extension variants and breaks the cleaned main number into NANPA-style parts. It then
 * formats the number for display and dials it. Every derived property recomputes Extensions and
 * CleanNumber on each read, so they always follow the current PhoneNumber. Dialling goes through
 * INativeOperations on iOS and through the XLabs IDevice phone service elsewhere.
 */
using WELRODEX.Abstractions;
using WELRODEX.Utilities;
using SQLite;
using System;
using System.Collections.Generic;
using System.Text;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Services;

namespace WELRODEX.Data.Models
{
    /// <summary>
    /// phone number object. used in place of Content in some situations. e.g. home page cells.
    /// </summary>
    public class Phone
    {
        [PrimaryKey]
        public Guid PhoneId { get; set; }
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Splits the number on '/' or '\'. Each later part replaces the same count of trailing
        /// characters in the first part. For example, "555-1234/35/99" gives "555-1234", "555-1235"
        /// and "555-1299". It returns null for an empty number or when nothing is left after
        /// splitting.
        /// </summary>
        public List<Phone> Extensions
        {
            get
            {
                var extList = new List<Phone>();
                if (String.IsNullOrEmpty(PhoneNumber))
                    return null;
                var nums = new List<string>(PhoneNumber.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries));
                if (nums.Count <= 0)
                    return null;
                var originPhone = new Phone() { PhoneNumber = nums[0].Trim() };
                extList.Add(originPhone);
                if (nums.Count < 2)
                    return extList;
                for (int i = 1; i < nums.Count; i += 1)
                {
                    var ext = nums[i].Trim();
                    if (String.IsNullOrEmpty(ext))
                        continue;
                    extList.Add(new Phone { PhoneNumber = originPhone.PhoneNumber.Substring(0, Math.Max(0, originPhone.PhoneNumber.Length - ext.Length)) + ext, OriginatingExtension = ext });
                }
                return extList;
            }
        }

        [Ignore]
        public string OriginatingExtension { get; set; }

        /// <summary>
        /// True only when at least one suffix follows the main number.
        /// </summary>
        public bool HasExtensions => Extensions != null && Extensions.Count > 1;

        /// <summary>
        /// Only the length is checked. Given a CleanNumber of 15551234567, the parts are country 1,
        /// area 555, office 123 and station 4567. For 5551234567 the country is dropped, and for
        /// 1234567 only 123 and 4567 remain.
        /// </summary>
        public string CountryCode => HasCountryCode ? CleanNumber.Substring(0, 1) : String.Empty;
        public string AreaCode => HasAreaCode ? CleanNumber.Substring(CleanNumber.Length == 11 ? 1 : 0, 3) : String.Empty;
        public string CentralOfficeCode => IsValidNANPANumber ? CleanNumber.Substring(HasCountryCode ? 4 : HasAreaCode ? 3 : 0, 3) : String.Empty;
        public string StationCode => IsValidNANPANumber ? CleanNumber.Substring(HasCountryCode ? 7 : HasAreaCode ? 6 : 3) : String.Empty;
        public bool IsValidNANPANumber => !String.IsNullOrEmpty(CleanNumber) && (CleanNumber.Length == 11 || CleanNumber.Length == 10 || CleanNumber.Length == 7);
        public bool HasAreaCode => IsValidNANPANumber && CleanNumber.Length > 7;
        public bool HasCountryCode => IsValidNANPANumber && CleanNumber.Length == 11;

        /// <summary>
        /// Uses only the main number, so suffix variants never reach formatting or dialling.
        /// </summary>
        public string CleanNumber => WelrodexShared.GetCleanPhoneLink(this.Extensions?[0].PhoneNumber);

        public Guid Add() => WELRODEX.Data.Lib.PhoneLib.AddPhone(this);

        /// <summary>
        /// Does nothing when there is no clean number. On other platforms a null PhoneService also
        /// dials nothing.
        /// </summary>
        public void Call()
        {
            if (String.IsNullOrEmpty(CleanNumber))
                return;
            if (WelrodexShared.IsIOS)
                Resolver.Resolve<INativeOperations>().CallPhoneNumber(CleanNumber);
            else
            {
                var phone = Resolver.Resolve<IDevice>();
                phone.PhoneService?.DialNumber(CleanNumber);
            }
        }

        /// <summary>
        /// For example, 15551234567 formats as "+1 (555) 123-4567" and 1234567 as "123-4567". Any
        /// length other than 7, 10 or 11 returns the main number text unchanged.
        /// </summary>
        public override string ToString()
        {
            if (!IsValidNANPANumber)
                return this.Extensions?[0].PhoneNumber;
            var strbuilder = new StringBuilder();
            if (HasCountryCode)
                strbuilder.Append(String.Format("+{0} ", CountryCode));
            if (HasAreaCode)
                strbuilder.Append(String.Format("({0}) ", AreaCode));
            strbuilder.Append(String.Format("{0}-{1}", CentralOfficeCode, StationCode));
            return strbuilder.ToString().Trim();
        }
    }
}
