/*
 * End-to-end tests of the file archive. They drive an AppUnderTest through its text Screen with
 * taps, typed values and picked files, then check the result in BackendApi as well as on screen.
 * Most tests open a logged-in app through OpenArchive, which can fill the backend before the
 * archive page first loads. Jpeg and Pdf write a new, uniquely named file into one shared temp
 * folder on every call, so no two tests share an input file. Pages are recognised by their "==
 * title ==" headings, and WaitFor is used where a page appears only after background work.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using SkiaSharp;
using Xunit;

namespace SOLTALIX.App.Tests
{
    public class BestandenTests
    {
        [Fact]
        public void Camera_scan_crops_and_deletes_photos_and_stores_two_as_one_pdf_that_is_previewed()
        {
            using var app = OpenArchive();
            app.Tap("(Toevoegen)");
            app.Tap("(Camera)");
            Assert.Contains("== Document scannen ==", app.Screen);

            // The first photo only exercises cropping and deleting. Once it is removed the scan
            // page holds no thumbnail, which sets up the empty-scan check below.
            TakePhoto(app, Jpeg());
            app.Tap("ThumbnailSelectedCommand");
            Assert.Contains("== Foto bijsnijden ==", app.Screen);
            app.Tap("(Bijsnijden)");
            app.Tap("(Toepassen)");
            Assert.Contains("== Document scannen ==", app.Screen);
            app.Tap("ThumbnailSelectedCommand");
            app.Tap("(menu) Verwijderen");
            // No thumbnail line left means the deleted photo is gone from the scan itself, not
            // just from the crop page.
            Assert.DoesNotContain("ThumbnailSelectedCommand", app.Screen);

            app.Tap("(menu) Gereed");
            // Finishing with zero photos is refused with a message and the scan page stays open.
            // The OK only closes that message.
            Assert.Contains("Maak ten minste één foto", app.Screen);
            app.Tap("(OK)");

            TakePhoto(app, Jpeg());
            TakePhoto(app, Jpeg());
            // Two photos combined with the PDF switch below must give one file, which the preview
            // later confirms with a page count of two.
            app.Tap("(menu) Gereed");
            Assert.Contains("== Scan toevoegen ==", app.Screen);

            app.Type("Bestandsnaam", "Bonnetjes");
            app.Tap("Opslaan als pdfVeld");
            app.Tap("(Opslaan)");

            Assert.Contains("Het bestand is geüpload.", app.Screen);
            Assert.Contains("Bonnetjes", app.Screen);
            var api = new BackendApi();
            var file = api.File("Bonnetjes.pdf");
            // Only the first four downloaded bytes are read and compared with the PDF header. That
            // proves the stored file is a PDF without parsing it.
            Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(api.Download((int)file["id"]).Take(4).ToArray()));

            app.Tap("Bonnetjes");
            app.Tap("(Openen)");
            Assert.Contains("== Bonnetjes ==", app.Screen);
            // "1 / 2" is the preview's page indicator: one page for each of the two photos taken
            // after the deleted one.
            Assert.Contains("1 / 2", app.Screen);
            // Phone.Errors collects errors reported on the device side. An empty list means
            // scanning, uploading and previewing reported none.
            Assert.Empty(app.Phone.Errors);
        }

        [Fact]
        public void Gallery_photo_and_document_are_uploaded_and_a_document_can_be_recognised()
        {
            using var app = OpenArchive();
            app.Tap("(Toevoegen)");
            app.Tap("(Fotobibliotheek)");
            Assert.Contains("== Kiezen (gallery) ==", app.Screen);
            // Pick answers the open chooser with a file path. The chooser kind in the heading,
            // gallery here and file below, shows which picker the menu option opened.
            app.Pick(Jpeg());
            Assert.Contains("== Foto toevoegen ==", app.Screen);
            app.Type("Bestandsnaam", "Foto bon");
            app.Tap("(Opslaan)");
            Assert.Contains("Foto bon", app.Screen);

            var pdf = Pdf();
            app.Tap("(Toevoegen)");
            app.Tap("(Document)");
            Assert.Contains("== Kiezen (file) ==", app.Screen);
            app.Pick(pdf);
            Assert.Contains("== Document toevoegen ==", app.Screen);
            // Turning on the recognise switch before saving is what gives the new row the "Wordt
            // herkend" status checked below.
            app.Tap("HerkennenVeld");
            app.Tap("(Opslaan)");

            // A row shows the file name without its extension, then its status. The random name
            // from Pdf is therefore rebuilt with Path.
            Assert.Contains($"{Path.GetFileNameWithoutExtension(pdf)} | Wordt herkend", app.Screen);
            var api = new BackendApi();
            // The document must come back byte for byte. The photo is only checked for the JPEG
            // start-of-image marker FF D8, under the .jpg name the app gave it.
            Assert.Equal(File.ReadAllBytes(pdf), api.Download((int)api.File(Path.GetFileName(pdf))["id"]));
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, api.Download((int)api.File("Foto bon.jpg")["id"]).Take(2));

            // The stored PDF has no page table: its preview fails with a message.
            app.Tap(Path.GetFileNameWithoutExtension(pdf));
            app.Tap("(Openen)");
            Assert.Contains("Het document kon niet worden geladen.", app.Screen);
        }

        [Fact]
        public void A_file_shared_by_another_app_is_added_after_the_pin()
        {
            using var app = AppUnderTest.LoggedIn();

            var programma = Path.Combine(Folder(), "programma.exe");
            // The file only needs to exist under an .exe name; the refusal that follows names that
            // extension.
            File.WriteAllText(programma, "MZ");
            app.Share("EBINTERNALSHARE", programma);
            Assert.Contains("Bestanden van het type .exe zijn niet toegestaan.", app.Screen);
            app.Tap("(OK)");

            // An allowed share first passes the pin screen and a choice of administratie. The add
            // page opens after that, hence WaitFor.
            app.Share("EBINTERNALSHARE", Pdf());
            Assert.Contains("Voer je pincode in", app.Screen);
            app.EnterPin(AppUnderTest.Pin);
            app.Tap("Demo Handel B.V.");
            app.WaitFor("== Document toevoegen ==");
            app.Type("Bestandsnaam", "Gedeeld");
            app.Tap("(Opslaan)");
            Assert.Contains("Het bestand is geüpload.", app.Screen);

            // Bekijken jumps to the folder the upload landed in, which is the inbox.
            app.Tap("(Bekijken)");
            Assert.Contains("== Mail en Herken inbox ==", app.Screen);
            Assert.Contains("Gedeeld", app.Screen);
        }

        [Fact]
        public void A_file_is_previewed_recognised_renamed_moved_and_deleted()
        {
            // The photo is uploaded straight through the backend, so the archive lists it on first
            // load without going through the app's add flow.
            using var app = OpenArchive(api => api.Upload("bon.jpg", File.ReadAllBytes(Jpeg()), 0));
            app.Tap("bon");
            Assert.Contains("Bestandstype", app.Screen);
            Assert.Contains(".jpg", app.Screen);

            app.Tap("(Openen)");
            // A Delen menu item shows the preview has opened. Sluiten returns to the file details.
            Assert.Contains("(menu) Delen", app.Screen);
            app.Tap("(menu) Sluiten");

            app.Tap("(menu) Herkennen");
            Assert.Contains("Wil je dit bestand laten herkennen?", app.Screen);
            // Cancelling the confirmation must leave the file unrecognised; only OK starts
            // recognition.
            app.Tap("(Annuleren)");
            Assert.DoesNotContain("Wordt herkend", app.Screen);
            app.Tap("(menu) Herkennen");
            app.Tap("(OK)");
            Assert.Contains("Wordt herkend", app.Screen);
            // This is a fixed wait of 5.5 seconds, after which a manual refresh must no longer
            // show the recognising status. The assertion relies on recognition finishing within
            // that time.
            System.Threading.Thread.Sleep(5500);
            app.Tap("(vernieuwen)");
            Assert.DoesNotContain("Wordt herkend", app.Screen);

            app.Tap("(menu) Wijzigen");
            // Clearing the name fails the required-field check and the save is refused. The rename
            // that follows succeeds, and the details heading takes the new name.
            app.Type("Bestandsnaam", string.Empty);
            app.Tap("(Opslaan)");
            Assert.Contains("Dit veld is verplicht.", app.Screen);
            app.Type("Bestandsnaam", "Factuur Jansen");
            app.Tap("(Opslaan)");
            Assert.Contains("== Factuur Jansen ==", app.Screen);

            app.Tap("(menu) Verplaatsen");
            Assert.Contains("== Kies een map ==", app.Screen);
            app.Tap("Mail en Herken inbox");
            app.Tap("(Hierheen verplaatsen)");
            Assert.Contains("Factuur Jansen.jpg is verplaatst naar Mail en Herken inbox.", app.Screen);
            // Besides the message, the backend record must carry the directoryId asserted here
            // after the move into the inbox.
            Assert.Equal(2, (int)new BackendApi().File("Factuur Jansen.jpg")["directoryId"]);

            app.Tap("(menu) Verwijderen");
            Assert.Contains("Weet je zeker dat je dit bestand wilt verwijderen?", app.Screen);
            app.Tap("(Annuleren)");
            Assert.Contains("== Factuur Jansen ==", app.Screen);
            app.Tap("(menu) Verwijderen");
            app.Tap("(OK)");
            Assert.Contains("Het bestand is verwijderd.", app.Screen);
            // No file under the new name is left in the backend, so the delete reached it.
            Assert.Null(new BackendApi().File("Factuur Jansen.jpg"));
        }

        [Fact]
        public void The_inbox_is_browsed_and_a_folder_is_created_made_the_inbox_moved_and_deleted()
        {
            using var app = OpenArchive();
            Assert.Contains("== Digitaal archief ==", app.Screen);
            // At the start the archive holds only the inbox folder, and its subtitle shows it is
            // empty.
            Assert.Contains("Mail en Herken inbox | Lege map", app.Screen);
            app.Tap("Mail en Herken inbox");
            Assert.Contains("Deze map is leeg.", app.Screen);
            // The "automatisch herkend" link in the empty inbox opens an explanation page. Sluiten
            // closes it and Back leaves the folder.
            app.Tap("automatisch herkend");
            Assert.Contains("== Scan en herken ==", app.Screen);
            app.Tap("(menu) Sluiten");
            app.Back();
            Assert.Contains("== Digitaal archief ==", app.Screen);

            app.Tap("(Toevoegen)");
            app.Tap("(Nieuwe map)");
            app.Tap("(Opslaan)");
            Assert.Contains("Dit veld is verplicht.", app.Screen);
            app.Type("Naam", "Inkoop");
            app.Tap("(Opslaan)");
            Assert.Contains("De map is aangemaakt.", app.Screen);

            app.Tap("(Openen)");
            app.Tap("(menu) Wijzigen");
            app.Type("Naam", "Inkoop 2026");
            // Ticking this switch gives the inbox role to the renamed folder. Single below throws
            // unless exactly one directory has isMailEnHerkenInbox set, so the role is held by one
            // folder at a time.
            app.Tap("Mail & Herken inboxVeld");
            app.Tap("(Opslaan)");
            Assert.Contains("== Inkoop 2026 ==", app.Screen);
            Assert.Contains("Bestanden in deze inbox worden automatisch herkend.", app.Screen);
            var mappen = new BackendApi().Get("v4/bestanden")["directories"];
            Assert.Equal("Inkoop 2026", (string)mappen.Single(d => (bool)d["isMailEnHerkenInbox"])["naam"]);

            app.Tap("(menu) Verplaatsen");
            app.Tap("Inkoop 2026");
            // Choosing the folder itself as target is refused. After OK the picker stays open, so
            // another target can be chosen.
            Assert.Contains("Een map kan niet in zichzelf worden verplaatst.", app.Screen);
            app.Tap("(OK)");
            app.Tap("Mail en Herken inbox");
            app.Tap("(Hierheen verplaatsen)");
            Assert.Contains("Inkoop 2026 is verplaatst naar Mail en Herken inbox.", app.Screen);
            app.Tap("(menu) Verplaatsen");
            // Confirming without choosing a folder moves it back to the top level, shown as
            // Digitaal archief.
            app.Tap("(Hierheen verplaatsen)");
            Assert.Contains("Inkoop 2026 is verplaatst naar Digitaal archief.", app.Screen);
            Assert.Contains(new BackendApi().Get("v4/bestanden")["directories"], d => (string)d["naam"] == "Inkoop 2026");

            app.Tap("(menu) Verwijderen");
            Assert.Contains("Weet je zeker dat je deze map wilt verwijderen?", app.Screen);
            app.Tap("(Annuleren)");
            Assert.Contains("== Inkoop 2026 ==", app.Screen);
            app.Tap("(menu) Verwijderen");
            app.Tap("(OK)");
            Assert.Contains("== Digitaal archief ==", app.Screen);
            // After the delete only one directory is left in the backend listing: the original
            // inbox folder.
            Assert.Single(new BackendApi().Get("v4/bestanden")["directories"]);
        }

        [Fact]
        public void An_old_v1_file_is_uploaded_to_the_archive()
        {
            using var app = AppUnderTest.LoggedIn();
            app.Tap("(Toevoegen)");
            // This option creates the V1 test file that the Oude bestanden page then lists as Test
            // foto.
            app.Tap("(Maak V1 test bestand)");
            Assert.Contains("V1 test bestand aangemaakt", app.Screen);

            app.Tap("tab Meer");
            app.Tap("Bestanden");
            app.Tap("OpenV1FilesCommand");
            Assert.Contains("== Oude bestanden ==", app.Screen);
            app.Tap("Test foto");
            app.Tap("(menu) Upload");
            app.Tap("(Uploaden)");

            // Uploading returns to the archive, where the inbox now holds one item. WaitFor
            // returns the screen once the heading appears.
            Assert.Contains("Mail en Herken inbox | 1 item", app.WaitFor("== Digitaal archief =="));
            // With no old files left, the entry to the old-files page is no longer offered.
            Assert.DoesNotContain("OpenV1FilesCommand", app.Screen);
        }

        /// <summary>Logs in, lets the backend be prepared through its API, and opens Meer, Bestanden.</summary>
        private static AppUnderTest OpenArchive(Action<BackendApi> prepare = null)
        {
            // Preparation runs after login but before the archive page opens, so the page's first
            // load already includes what prepare added.
            var app = AppUnderTest.LoggedIn();
            prepare?.Invoke(new BackendApi());
            app.Tap("tab Meer");
            app.Tap("Bestanden");
            return app;
        }

        /// <summary>Presses the scan page's shutter and answers the phone's camera with the photo.</summary>
        private static void TakePhoto(AppUnderTest app, string jpeg)
        {
            // "(<Button>)" is the scan page's shutter. It opens the camera chooser, which Pick
            // then answers.
            app.Tap("(<Button>)");
            Assert.Contains("== Kiezen (camera) ==", app.Screen);
            app.Pick(jpeg);
        }

        /// <summary>
        /// CreateDirectory does nothing if the folder already exists, so every helper can call this
        /// and share the same temp folder.
        /// </summary>
        private static string Folder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "soltalix-bestanden-tests")).FullName;

        /// <summary>A photo of a receipt, as a camera or gallery gives it.</summary>
        internal static string Jpeg()
        {
            var path = Path.Combine(Folder(), $"foto-{Guid.NewGuid():N}.jpg");
            using var bitmap = new SKBitmap(300, 400);
            using (var canvas = new SKCanvas(bitmap))
            {
                canvas.Clear(SKColors.White);
                // DrawRect takes x, y, width and height. The black bar is therefore 260 by 40
                // pixels near the top of the white 300 by 400 image.
                canvas.DrawRect(20, 20, 260, 40, new SKPaint { Color = SKColors.Black });
            }

            using var stream = File.Create(path);
            // The image is encoded at quality 90 of 100. The stream is closed when the method
            // returns, after the whole image is written.
            bitmap.Encode(stream, SKEncodedImageFormat.Jpeg, 90);
            return path;
        }

        private static string Pdf()
        {
            var path = Path.Combine(Folder(), $"document-{Guid.NewGuid():N}.pdf");
            // The text is a minimal PDF: a catalog pointing to a page tree whose Kids array is
            // empty and whose Count is 0, so there is nothing to render.
            File.WriteAllText(path, "%PDF-1.4\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj 2 0 obj<</Type/Pages/Kids[]/Count 0>>endobj\ntrailer<</Root 1 0 R>>\n%%EOF\n");
            return path;
        }
    }
}
