/*
 * Models a user role as a SQLite row that sits in a parent–child tree through RoleParentId. Roles
 * are also clickable items and accordion cells. Saving and loading children go through RoleLib. A
 * click is handed to an app-specific handler when one is registered.
 */
using System;
using SQLite;
using WELRODEX.Data.Lib;
using WELRODEX.Forms.Components;
using System.Threading.Tasks;
using WELRODEX.Abstractions;
using Xamarin.Forms;
using WELRODEX.Forms.Pages;

namespace WELRODEX.Data.Models
{
    public class Role : WelrodexClickListener, IAccordionCellBindingContext
    {
        [SQLite.PrimaryKey]
        public Guid RoleId { get; set; }
        public string RoleName { get; set; }
        public string RoleImagePath { get; set; }
        public string RoleType { get; set; }
        /// <summary>
        /// Children are found by matching this column to a parent's RoleId.
        /// </summary>
        public Guid RoleParentId { get; set; }
        public string RoleBackgroundImageFolder { get; set; }
        public int RoleOrder { get; set; }
        public bool RoleIsReady { get; set; }
        

        public Guid Add()
        {
            return RoleLib.AddRole (this);
        }

        public async Task<Guid> AddAsync()
        {
            return await RoleLib.AddRoleAsync (this);
        }

        public async Task UpdateAsync()
        {
            await RoleLib.UpdateRoleAsync (this);
        }

        public System.Collections.Generic.List<Role> GetChildrenRoles()
        {
            return RoleLib.GetChildrenRolesOfRoleById(this.RoleId);
        }

        public async Task<System.Collections.Generic.List<Role>> GetChildrenRolesAsync()
        {
            return await RoleLib.GetChildrenRolesOfRoleByIdAsync(this.RoleId);
        }

        public override string DefaultTitleOverride
        {
            get
            {
                return RoleName;
            }
        }

        /// <summary>
        /// When the resolver yields an ICustomFunctionality, that object handles the click and its
        /// boolean result is passed to SetComplete. Otherwise the role is simply marked complete,
        /// with no navigation.
        /// </summary>
        public override async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent, string titleOverride, Xamarin.Forms.Page callingPage, Func<bool, Task> SetComplete, bool presentedModally = false)
        {
            var customFunctionality = XLabs.Ioc.Resolver.Resolve<WELRODEX.Abstractions.ICustomFunctionality>();
            if(customFunctionality != null)
            {
                var trapped = await customFunctionality.RoleOnClick(this, onNavigation, titleOverride, callingPage);
                await SetComplete(trapped);
                return;
            }

            await SetComplete(true);
        }

        public override bool Equals(object obj)
        {
            // Two roles are equal only when both are exactly Role and their RoleId values match;
            // subclasses never compare equal.
            if(obj == null || obj.GetType() != typeof(Role)) return false;
            return RoleId == ((Role)obj).RoleId;
        }

        public override int GetHashCode()
        {
            return RoleId.GetHashCode();
        }

        public async Task<View> GetExpandedContent(Accordion owner = null)
        {
            // Yields once so the method runs asynchronously, then returns an empty view; with
            // IsExpandable false there is nothing to expand into.
            await Task.Yield();
            return new ContentView();
        }

        public bool IsExpanded { get; set; }
        public bool IsExpandable { get { return false; } }
        public Color SelectedBackgroundColor { get { return Color.Default; } }
    }
}
