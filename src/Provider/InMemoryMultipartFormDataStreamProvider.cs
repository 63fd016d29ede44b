/*
 * Buffers every part of a multipart upload in memory and sorts the parts into form fields and
 * files. Web API calls GetStream once per part while reading, and each call records in _isFormData
 * whether the part lacks a file name. ExecutePostProcessingAsync then walks Contents with the same
 * index to fill FormData or Files. GetFiles depends on that pass having run; it checks every file
 * before reading any and returns their bytes as FileData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web.Mvc;
using Melvanex.Application.Exceptions;

namespace Melvanex.API.Provider
{
    public class InMemoryMultipartFormDataStreamProvider : MultipartStreamProvider
    {
        private readonly string[] _allowedExtension = new string[] { "jpeg", "jpg", "png" };
        private readonly FormCollection _formData = new FormCollection();
        private readonly List<HttpContent> _fileContents = new List<HttpContent>();

        /// <summary>
        /// 5 * 1024 * 1024 = 5,242,880 bytes.
        /// </summary>
        const long MaxImageFileSize = 5 * 1024 * 1024;

        /// <summary>
        /// Kept in step with Contents: entry i tells whether part i is a form field.
        /// </summary>
        private readonly Collection<bool> _isFormData = new Collection<bool>();

        public FormCollection FormData => _formData;
        public List<HttpContent> Files => _fileContents;

        public async Task<FileData[]> GetFiles()
        {
            // One disallowed file makes the whole call throw before any file is read.
            Files.ForEach(ValidateFileRestrictions);
            return await Task.WhenAll(Files.Select(FileData.ReadFile));
        }

        public override Stream GetStream(HttpContent parent, HttpContentHeaders headers)
        {
            ContentDispositionHeaderValue contentDisposition = headers.ContentDisposition;
            if (contentDisposition != null)
            {
                _isFormData.Add(string.IsNullOrEmpty(contentDisposition.FileName));

                return new MemoryStream();
            }
            // A part without Content-Disposition aborts the read, which lets later code read that
            // header without a null check.
            throw new BadRequestException("Did not find required 'Content-Disposition' header field in MIME multipart body part..");
        }

        public override async Task ExecutePostProcessingAsync()
        {

            for (var index = 0; index < Contents.Count; index++)
            {
                if (_isFormData[index])
                {
                    HttpContent formContent = Contents[index];
                    // Extract name from Content-Disposition header. We know from earlier that the header is present.
                    ContentDispositionHeaderValue contentDisposition = formContent.Headers.ContentDisposition;
                    var formFieldName = UnquoteToken(contentDisposition.Name) ?? string.Empty;

                    // Read the contents as string data and add to form data
                    string formFieldValue = await formContent.ReadAsStringAsync();
                    FormData.Add(formFieldName, formFieldValue);
                }
                else
                {
                    _fileContents.Add(Contents[index]);
                }
            }
        }

        private void ValidateFileRestrictions(HttpContent file)
        {
            if (file == null)
            {
                throw new BadRequestException("File not set");
            }

            var extension = GetFileExtension(file);
            if (!_allowedExtension.Contains(extension))
            {
                throw new BadRequestException($"Files with extension '{extension}' not supported");
            }

            // The limit is judged from the Content-Length header; when that header is absent the
            // comparison is false and the file passes.
            if (file.Headers.ContentLength > MaxImageFileSize)
            {
                throw new BadRequestException($"File size should be less or equal {MaxImageFileSize} bytes");
            }
        }

        private static string GetFileExtension(HttpContent file)
        {
            var extension = file.Headers.ContentDisposition.FileName.Replace("\"", String.Empty);
            if (!String.IsNullOrWhiteSpace(extension))
            {
                // Takes the text after the last dot, lower-cased: "photo.JPG" gives "jpg", and a
                // name with no dot gives the whole name, which then fails the list check.
                return extension.Split('.').Last().ToLower();
            }

            return null;
        }

        private static string UnquoteToken(string token)
        {
            if (string.IsNullOrWhiteSpace(token))
            {
                return token;
            }

            // Removes one pair of surrounding quotes, so "\"title\"" becomes title; a lone quote
            // character is left as is.
            if (token.StartsWith("\"", StringComparison.Ordinal) && token.EndsWith("\"", StringComparison.Ordinal) && token.Length > 1)
            {
                return token.Substring(1, token.Length - 2);
            }

            return token;
        }
    }
}
