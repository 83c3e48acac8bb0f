// Stands in for the app's REST server: the digital archive, folders and files with their uploaded bytes.
using System;
using System.IO;
using System.Linq;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Dto;

namespace SOLTALIX.Backend
{
    public static class BestandRoutes
    {
        /// <summary>A requested scan reads as "wordt herkend" for this long, then as "herkend".</summary>
        private static readonly TimeSpan ScanDuration = TimeSpan.FromSeconds(5);

        public static void Map(Api api)
        {
            var key = PermissionKey.DigitaalArchief;
            api.Get("v4/bestanden", c => Tree(c.Adm, c.Adm.Directories.FirstOrDefault(d => d.ParentDirectoryId == null) ?? throw ApiError.NotFound()), key);
            api.Get("v4/bestanden/{id:int}", c => Tree(c.Adm, Directory(c, c.Id())), key);

            api.Delete("v4/bestanden/{id:int}", c =>
            {
                var directory = Directory(c, c.Id());
                new Check("Validation")
                    .That(directory.ParentDirectoryId != null, "Id", "De hoofdmap kan niet worden verwijderd.");
                Remove(c.Adm, directory);
                return new FileDto { Id = directory.Id, Naam = directory.Naam, Datum = directory.Datum, ScanStatus = ScanStatus.GeenStatus };
            }, key);

            api.Post("v4/bestanden/directory", c => SaveDirectory(c, c.Body<CreateUpdateDirectoryDto>(), true), key);
            api.Put("v4/bestanden/directory", c => SaveDirectory(c, c.Body<CreateUpdateDirectoryDto>(), false), key);

            api.Put("v4/bestanden", c =>
            {
                var update = c.Body<UpdateFileDto>();
                var file = File(c, update.Id);
                new Check("Validation")
                    .Required(update.Naam, "Naam", "De naam")
                    .That(update.DirectoryId == null || c.Adm.Directories.Any(d => d.Id == update.DirectoryId), "DirectoryId", "Deze map bestaat niet.");
                file.Naam = update.Naam.Trim();
                file.DirectoryId = update.DirectoryId ?? file.DirectoryId;
                return Dto(file);
            }, key);

            api.Get("v4/bestanden/bestand/{id:int}", c => Dto(File(c, c.Id())), key);
            api.Delete("v4/bestanden/bestand/{id:int}", c =>
            {
                var file = File(c, c.Id());
                c.Adm.Files.Remove(file);
                return Dto(file);
            }, key);

            api.Get("v4/bestanden/download/{id:int}", c =>
            {
                var file = File(c, c.Id());
                return new FileBody(file.Data ?? Array.Empty<byte>(), ContentType(file.Naam));
            }, key);

            api.Post("v4/bestanden/upload", c =>
            {
                var request = c.Body<UploadFileRequest>();
                byte[] data;
                try
                {
                    data = Convert.FromBase64String(request.Data ?? string.Empty);
                }
                catch (FormatException)
                {
                    data = Array.Empty<byte>();
                }

                var inbox = c.Adm.Directories.FirstOrDefault(d => d.IsMailEnHerkenInbox) ?? c.Adm.Directories.First(d => d.ParentDirectoryId == null);
                new Check("Validation")
                    .Required(request.FileName, "FileName", "De bestandsnaam")
                    .That(data.Length > 0, "Data", "Het bestand is leeg of onleesbaar.")
                    .That(request.DirectoryId == null || c.Adm.Directories.Any(d => d.Id == request.DirectoryId), "DirectoryId", "Deze map bestaat niet.");
                var file = new StoredFile
                {
                    Id = c.Adm.NextId("bestanden", c.Adm.Files, f => f.Id),
                    Naam = Path.GetFileName(request.FileName.Trim()),
                    Datum = DateTime.UtcNow,
                    Size = data.Length,
                    DirectoryId = request.DirectoryId ?? inbox.Id,
                    Data = data,
                    ScanStatus = ScanStatus.GeenStatus
                };
                c.Adm.Files.Add(file);
                if (request.Scan)
                {
                    Scan(file);
                }

                return new UploadFileResponse { Saved = true, Scanned = request.Scan, File = Dto(file) };
            }, key);

            api.Post("v4/bestanden/scan/{id:int}", c =>
            {
                Scan(File(c, c.Id()));
                return new TextBody("true");
            }, key);

            api.Get("v4/bestanden/bijlagen/{mutatieNummer:int}", c => new BijlagenDto
            {
                Bijlagen = c.Adm.Files.Where(f => f.MutatieNummer == c.Id("mutatieNummer")).Select(Dto).ToList()
            });
        }

        private static DirectoryDto Directory(Call c, int id) => c.Adm.Directories.FirstOrDefault(d => d.Id == id) ?? throw ApiError.NotFound("Deze map bestaat niet.");

        /// <summary>Removes the folder with its whole subtree: its folders and files.</summary>
        private static void Remove(AdministratieData adm, DirectoryDto directory)
        {
            adm.Directories.Where(d => d.ParentDirectoryId == directory.Id).ToList().ForEach(d => Remove(adm, d));
            adm.Files.RemoveAll(f => f.DirectoryId == directory.Id);
            adm.Directories.Remove(directory);
        }

        private static StoredFile File(Call c, int id) => c.Adm.Files.FirstOrDefault(f => f.Id == id) ?? throw ApiError.NotFound("Dit bestand bestaat niet.");

        private static void Scan(StoredFile file)
        {
            file.ScanStatus = ScanStatus.WordtHerkend;
            file.ScanGevraagd = DateTime.UtcNow;
        }

        /// <summary>The file as the app sees it, without its bytes; a scan finishes a few seconds after it was asked.</summary>
        private static FileDto Dto(StoredFile file)
        {
            if (file.ScanStatus == ScanStatus.WordtHerkend && DateTime.UtcNow - file.ScanGevraagd > ScanDuration)
            {
                file.ScanStatus = ScanStatus.Herkend;
            }

            return new FileDto { Id = file.Id, Naam = file.Naam, Datum = file.Datum, Size = file.Size, ScanStatus = file.ScanStatus, DirectoryId = file.DirectoryId };
        }

        private static DirectoryDto Tree(AdministratieData adm, DirectoryDto directory)
        {
            var result = Json.Copy<DirectoryDto>(directory);
            result.Directories = adm.Directories.Where(d => d.ParentDirectoryId == directory.Id).Select(d =>
            {
                var child = Json.Copy<DirectoryDto>(d);
                child.ChildCount = adm.Directories.Count(x => x.ParentDirectoryId == d.Id) + adm.Files.Count(f => f.DirectoryId == d.Id);
                return child;
            }).ToList();
            result.Files = adm.Files.Where(f => f.DirectoryId == directory.Id).Select(Dto).ToList();
            result.ChildCount = result.Directories.Count + result.Files.Count;
            return result;
        }

        private static DirectoryDto SaveDirectory(Call c, CreateUpdateDirectoryDto dto, bool create)
        {
            var directory = create ? new DirectoryDto { Datum = DateTime.UtcNow } : Directory(c, dto.Id);
            var parentId = dto.ParentDirectoryId;
            bool Below(int? id) => id != null && (id == directory.Id || Below(c.Adm.Directories.FirstOrDefault(d => d.Id == id)?.ParentDirectoryId));
            new Check("Validation")
                .Required(dto.Naam, "Naam", "De naam")
                .MaxLength(dto.Naam, 100, "Naam", "De naam")
                .That(c.Adm.Directories.Any(d => d.Id == parentId), "ParentDirectoryId", "De bovenliggende map bestaat niet.")
                .That(create || directory.ParentDirectoryId == null || !Below(parentId), "ParentDirectoryId", "Een map kan niet in zichzelf worden geplaatst.");
            directory.Naam = dto.Naam.Trim();
            if (directory.ParentDirectoryId != null || create)
            {
                directory.ParentDirectoryId = parentId;
            }

            if (create)
            {
                directory.Id = c.Adm.NextId("mappen", c.Adm.Directories, d => d.Id);
                c.Adm.Directories.Add(directory);
            }

            if (dto.SetAsMenHInbox)
            {
                c.Adm.Directories.ForEach(d => d.IsMailEnHerkenInbox = d == directory);
            }

            return Tree(c.Adm, directory);
        }

        private static string ContentType(string naam) => Path.GetExtension(naam ?? string.Empty).ToLowerInvariant() switch
        {
            ".pdf" => "application/pdf",
            ".jpg" or ".jpeg" => "image/jpeg",
            ".png" => "image/png",
            ".gif" => "image/gif",
            ".txt" => "text/plain",
            ".xml" => "application/xml",
            _ => "application/octet-stream"
        };
    }
}
