// Stand-in for Paroxe PDF Renderer (Paroxe.PdfRenderer): page count and page sizes read with PdfPig; rendering a page gives a blank white texture of its size.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using PdfPigDocument = UglyToad.PdfPig.PdfDocument;

namespace Paroxe.PdfRenderer
{
    public class PDFDocument : IDisposable
    {
        private PdfPigDocument _document;
        private readonly Dictionary<int, PDFPage> _pages = new Dictionary<int, PDFPage>();
        private PDFRenderer _renderer;

        public PDFDocument(byte[] buffer)
        {
            try
            {
                _document = PdfPigDocument.Open(buffer);
            }
            catch (Exception e)
            {
                Debug.LogError("PDFDocument: the document could not be opened: " + e.Message);
            }
        }

        public PDFDocument(string filePath) : this(File.ReadAllBytes(filePath))
        {
        }

        public PDFRenderer Renderer { get { return _renderer ?? (_renderer = new PDFRenderer()); } }

        public int GetPageCount()
        {
            return _document == null ? 0 : _document.NumberOfPages;
        }

        public PDFPage GetPage(int index)
        {
            PDFPage page;
            if (!_pages.TryGetValue(index, out page))
            {
                UglyToad.PdfPig.Content.Page source = _document.GetPage(index + 1);
                page = new PDFPage(index, new Vector2((float)source.Width, (float)source.Height));
                _pages[index] = page;
            }
            return page;
        }

        public void Dispose()
        {
            _document?.Dispose();
            _document = null;
        }
    }

    public class PDFPage
    {
        private readonly Vector2 _size;

        internal PDFPage(int pageIndex, Vector2 size)
        {
            PageIndex = pageIndex;
            _size = size;
        }

        public int PageIndex { get; private set; }

        public Vector2 GetPageSize(float scale = 1f)
        {
            return _size * scale;
        }
    }

    public class PDFRenderer
    {
        /// <summary>
        /// Makes the texture at the page's size in points, cut down to whole pixels, with every
        /// pixel opaque white; Paroxe draws the page's text and images into it.
        /// </summary>
        public Texture2D RenderPageToTexture(PDFPage page)
        {
            Vector2 size = page.GetPageSize();
            int width = (int)size.x;
            int height = (int)size.y;
            Texture2D texture = new Texture2D(width, height);
            Color32[] pixels = new Color32[width * height];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(255, 255, 255, 255);
            texture.SetPixels32(pixels);
            texture.Apply();
            return texture;
        }
    }
}

namespace Paroxe.PdfRenderer.Internal.Viewer { internal class Placeholder { } }
