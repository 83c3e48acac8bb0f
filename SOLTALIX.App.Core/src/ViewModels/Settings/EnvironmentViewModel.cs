/*
 * Lets the user choose which backend environment the app uses and stores that choice. The
 * constructor builds a fixed map of five environment types to display labels and preselects the
 * entry for the current environment. Running the item command saves the selected key and closes
 * the view, which returns a true result to the caller.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Constants.Models;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using Microsoft.IdentityModel.Tokens;
using MvvmCross.Commands;
using SOLTALIX.App.Core.Models.View;

namespace SOLTALIX.App.Core.ViewModels.Settings
{
    [TextResource]
    public class EnvironmentViewModel : BaseViewModel<bool, BooleanResult>
    {
        private readonly IPreferences _preferences;

        public Dictionary<EnvironmentType, string> Environments { get; set; }
        public KeyValuePair<EnvironmentType, string> SelectedItem { get; set; }
        public IMvxAsyncCommand ItemSelectedCommand { get; private set; }

        public EnvironmentViewModel(IPreferences preferences)
        {
            _preferences = preferences;

            Environments = new Dictionary<EnvironmentType, string>
            {
                {EnvironmentType.Production, "Productie"},
                {EnvironmentType.Acceptance, "Acceptatie"},
                {EnvironmentType.Test, "Test"},
                {EnvironmentType.Development, "Development"},
                {EnvironmentType.Local, "Lokaal"}
            };

            // If no entry matches the current environment, FirstOrDefault yields a default pair
            // whose label is null.
            SelectedItem = Environments.FirstOrDefault(x => x.Key == Constants.Endpoints.CurrentEnvironment.Environment);
        }
        
        protected override IList<IMvxCommand> InitializeCommands()
        {
            var commands = base.InitializeCommands();
            
            ItemSelectedCommand = new MvxAsyncCommand(async () =>
            {
                // Reads SelectedItem when the command runs, so the view's binding must update
                // SelectedItem before it invokes the command.
                EnvironmentHelper.SaveEnvironment(SelectedItem.Key);

                await Close();
            });

            commands.Add(ItemSelectedCommand);

            return commands;
        }

        /// <summary>
        /// The navigation parameter is ignored.
        /// </summary>
        public override void Prepare(bool parameter) { }

        public override async Task Close()
        {
            // Every close reports Result = true, including closes that don't come from selecting
            // an item.
            await NavigationService.Close(this, new BooleanResult
            {
                Result = true
            });
        }
    }
}
