using System;
using System.Collections.Generic;
using System.IO;
using CloudAnalyzer.Models;
using EvraTro.DataSource.FacebookAuth;
using EvraTro.DataSource.FacebookDS;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;
using EvraTro.SDK.Interfaces;
using Newtonsoft.Json;
using Zalvetor.Logger;

namespace FacebookDS.Example
{
    /// <summary>
    /// The host's part: signs the stand-in authenticator into an account snapshot (the sample one,
    /// or the file named as the first argument), starts the Facebook data source on it and prints
    /// what arrives. Files are saved under the folder named as the second argument.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var snapshot = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-account.json");
            var filesFolder = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "facebookds-files");
            var authenticator = new FacebookAuthenticator(FacebookStandIn.Load(snapshot));
            authenticator.SignIn();

            ISdkDsProcessor processor = new FacebookDsProcessor();
            processor.Start(authenticator, new PrintingServerProcessor(filesFolder), new TextLogger(Console.Error), "facebook",
                new Filter(), new AuthResultDto(), authenticator.User.Id);
        }
    }

    internal class PrintingServerProcessor : ISdkServerProcessor
    {
        private readonly string _filesFolder;

        public PrintingServerProcessor(string filesFolder)
        {
            _filesFolder = filesFolder;
        }

        public string OnGetID() => Guid.NewGuid().ToString();

        public void OnAddEntities(IEnumerable<IElement> elements, bool isFinal)
        {
            foreach (var element in elements)
            {
                Console.WriteLine($"element {element.GetType().Name}: {JsonConvert.SerializeObject(element)}");
            }
        }

        public AddFileResult OnAddFiles(string uri, string extension, FileTypes fileType, Stream stream, string fileName, string parentId)
        {
            Directory.CreateDirectory(_filesFolder);
            var localPath = Path.Combine(_filesFolder, Guid.NewGuid() + extension);
            using (var file = File.Create(localPath))
            {
                stream.CopyTo(file);
            }

            var result = new AddFileResult { LocalPath = localPath, FileName = fileName, Extention = extension, FileSize = new FileInfo(localPath).Length };
            Console.WriteLine($"file {fileType} from {uri}: {JsonConvert.SerializeObject(result)}");
            return result;
        }

        public void OnAddCaModel(ICloudAnalyzerModel model, CategoryType category) =>
            Console.WriteLine($"{category} {model.GetType().Name}: {JsonConvert.SerializeObject(model)}");

        public void OnUpdateProgress(ExtractionStatusType status, bool isTotal, int count) =>
            Console.WriteLine($"progress {status}: {(isTotal ? "total +" : "done +")}{count}");

        public void OnError(SdkException exception) =>
            Console.WriteLine($"error {exception.Severity} {exception.ErrorType}: {exception.Message} {exception.InnerException?.Message}");

        public void OnFinishExtraction() => Console.WriteLine("extraction finished");
    }
}
