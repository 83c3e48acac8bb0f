/*
 * Defines the edit form for a Directory model. It exposes the Naam text field and the
 * IsMailEnHerkenInbox flag by property name, and it gives Naam its validation rules when the base
 * form initializes.
 */
using System.Collections.Generic;
using MvvmCross.Localization;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.ViewModels.Bestanden
{
    public class DirectoryForm : Form<Directory>
    {
        public StringFormField Naam => GetTypedFormField<StringFormField>("Naam");
        public FormField<bool> IsMailEnHerkenInbox => GetFormField<bool>("IsMailEnHerkenInbox");

        public DirectoryForm(IMvxLanguageBinder textSource) : base(textSource)
        {
        }


        protected override void InitializeForm(IMvxLanguageBinder textSource)
        {
            // Naam must be non-empty and at most 200 characters long.
            Naam.Validators = new List<FormFieldValidator<string>>()
            {
                FormFieldValidator.EmptyStringValidator(),
                FormFieldValidator.MaxStringLengthValidator(200)
            };
        }
    }
}
