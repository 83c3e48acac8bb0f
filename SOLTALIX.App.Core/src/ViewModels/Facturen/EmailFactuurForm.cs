/*
 * Holds the fields of the form for emailing an invoice and turns them into an EmailFactuur
 * request. Each property stores and reads its field by its own name through the base Form, so a
 * field only exists once something has assigned it. The fields must be set before GetModel or
 * UpdateFormWithLastEmail runs, because both read them without null checks.
 * UpdateFormWithLastEmail prefills the sender, template, UBL flag and body from the previously
 * sent email. GetModel then copies the entered values out, together with the invoice id.
 */
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;

namespace SOLTALIX.App.Core.ViewModels.Facturen
{
    public class EmailFactuurForm : Form
    {
        /// <summary>
        /// The view model's validators use these limits: EmailMaxLength for the from, to, cc and
        /// bcc addresses, and SubjecMaxLength for the subject.
        /// </summary>
        public const int EmailMaxLength = 150;
        public const int SubjecMaxLength = 110;

        public PickerFormField EmailSjabloon
        {
            get => GetPickerFormField(nameof(EmailSjabloon));
            set => SetFormField(value, nameof(EmailSjabloon));
        }

        public FormField<string> VanNaam
        {
            get => GetFormField<string>(nameof(VanNaam));
            set => SetFormField(value, nameof(VanNaam));
        }

        public FormField<string> VanEmail
        {
            get => GetFormField<string>(nameof(VanEmail));
            set => SetFormField(value, nameof(VanEmail));
        }

        public FormField<string> AanEmail
        {
            get => GetFormField<string>(nameof(AanEmail));
            set => SetFormField(value, nameof(AanEmail));
        }

        public FormField<string> CcEmail
        {
            get => GetFormField<string>(nameof(CcEmail));
            set => SetFormField(value, nameof(CcEmail));
        }

        public FormField<string> BccEmail
        {
            get => GetFormField<string>(nameof(BccEmail));
            set => SetFormField(value, nameof(BccEmail));
        }

        public FormField<string> Subject
        {
            get => GetFormField<string>(nameof(Subject));
            set => SetFormField(value, nameof(Subject));
        }

        public FormField<bool> FactuurUbl
        {
            get => GetFormField<bool>(nameof(FactuurUbl));
            set => SetFormField(value, nameof(FactuurUbl));
        }

        public FormField<string> Body
        {
            get => GetFormField<string>(nameof(Body));
            set => SetFormField(value, nameof(Body));
        }

        /// <summary>
        /// Copies every field's FormValue into a new EmailFactuur. The template id comes from the
        /// selected picker item's string Id. For example, Id "12" gives 12, Id "abc" gives 0, and
        /// no selection also gives 0.
        /// </summary>
        public EmailFactuur GetModel(int factuurId)
        {
            return new EmailFactuur
            {
                FactuurId = factuurId,
                AanEmail = AanEmail.FormValue,
                VanEmail = VanEmail.FormValue,
                VanNaam = VanNaam.FormValue,
                Body = Body.FormValue,
                CcEmail = CcEmail.FormValue,
                BccEmail = BccEmail.FormValue,
                Subject = Subject.FormValue,
                FactuurUbl = FactuurUbl.FormValue,
                EmailSjabloonId = EmailSjabloon.FormValue == null ? 0 : int.TryParse(EmailSjabloon.FormValue.Id, out int value) ? value : 0
            };
        }

        /// <summary>
        /// The sender address and name fall back to the logged-in user when there is no previous
        /// email or its value is null, so loggedInUser must be non-null in those cases. Subject, cc
        /// and bcc are not copied. The recipient keeps whatever value it already has.
        /// </summary>
        internal void UpdateFormWithLastEmail(EmailFactuur lastFactuurEmail, User loggedInUser)
        {
            this.VanEmail.FormValue = lastFactuurEmail?.VanEmail ?? loggedInUser.Email;
            this.VanNaam.FormValue = lastFactuurEmail?.VanNaam ?? loggedInUser.Name;
            // The pattern matches only when a previous email exists. The id is turned into a
            // string because the picker selects by string Id.
            if (lastFactuurEmail?.EmailSjabloonId is int emailSjabloonId)
                this.EmailSjabloon.SetSelectedById(emailSjabloonId.ToString());
            this.FactuurUbl.FormValue = lastFactuurEmail?.FactuurUbl ?? false;
            // With no previous email, the body is set to null rather than left unchanged.
            this.Body.FormValue = lastFactuurEmail?.Body;
        }
    }
}
