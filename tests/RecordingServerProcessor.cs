using System;
using System.Collections.Generic;
using System.IO;
using CloudAnalyzer.Models;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;
using EvraTro.SDK.Interfaces;

namespace FacebookDS.Tests
{
    /// <summary>The host's side in tests: records everything the data source hands it.</summary>
    public class RecordingServerProcessor : ISdkServerProcessor
    {
        private int _lastId;

        public List<IElement> Elements { get; } = new List<IElement>();
        public List<(ICloudAnalyzerModel Model, CategoryType Category)> CaModels { get; } = new List<(ICloudAnalyzerModel, CategoryType)>();
        public List<(string Uri, string Extension, FileTypes Type, byte[] Bytes)> Files { get; } = new List<(string, string, FileTypes, byte[])>();
        public List<(bool IsTotal, int Count)> Progress { get; } = new List<(bool, int)>();
        public List<SdkException> Errors { get; } = new List<SdkException>();
        public bool Finished { get; private set; }
        public Action<ICloudAnalyzerModel> OnCaModel { get; set; }

        public string OnGetID() => "id-" + ++_lastId;

        public void OnAddEntities(IEnumerable<IElement> elements, bool isFinal) => Elements.AddRange(elements);

        public AddFileResult OnAddFiles(string uri, string extension, FileTypes fileType, Stream stream, string fileName, string parentId)
        {
            var bytes = new MemoryStream();
            stream.CopyTo(bytes);
            Files.Add((uri, extension, fileType, bytes.ToArray()));
            return new AddFileResult { LocalPath = "/saved/" + fileName, FileName = fileName, Extention = extension, FileSize = bytes.Length };
        }

        public void OnAddCaModel(ICloudAnalyzerModel model, CategoryType category)
        {
            CaModels.Add((model, category));
            OnCaModel?.Invoke(model);
        }

        public void OnUpdateProgress(ExtractionStatusType status, bool isTotal, int count) => Progress.Add((isTotal, count));

        public void OnError(SdkException exception) => Errors.Add(exception);

        public void OnFinishExtraction() => Finished = true;
    }
}
