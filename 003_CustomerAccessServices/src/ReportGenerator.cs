/*
 * Builds a one-shot PDF report in memory with iTextSharp. Generate stores the life-planner name
 * and lets subclasses set page and fonts. It then opens a Document bound to a MemoryStream and
 * calls the header, content and footer hooks in that order. Those hooks build tables through
 * GenerateTable, GenerateCell and CombineCells and place them with AddTable, which either lets the
 * document flow them or writes them at absolute coordinates. The field _y is shared state: it
 * tracks the current vertical position in PDF points from the page bottom. Flowed tables lower it,
 * and bottom placement reads it to decide on a page break.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;

namespace CustomerAccess.Services
{
    public class ReportGenerator
    {
        string _lp = null;
        string _lptel = null;
        /// <summary>
        /// Both getters turn an unset or null value into an empty string, so neither ever returns
        /// null; the footer then shows a blank name or phone.
        /// </summary>
        protected string Lp { get { if (_lp == null) _lp = string.Empty; return _lp; } set { _lp = value; } }
        protected string LpTel { get { if (_lptel == null) _lptel = string.Empty; return _lptel; } set { _lptel = value; } }

        /// <summary>
        /// Document and Writter are created in InitializeDocumentWriter and stay null before
        /// Generate runs, which is why PageWidth and FirstPositionY return -1 until then.
        /// </summary>
        private Document Document { get; set; }
        private PdfWriter Writter { get; set; }
        /// <summary>
        /// Vertical position in points, measured up from the page bottom; InitYCoordinate sets it
        /// to the top of the writable area and AddTable lowers it.
        /// </summary>
        float _y;

        //Properties

        //Page
        protected Rectangle PageSize { get; set; }
        /// <summary>
        /// These margins are offsets subtracted from the library's default margins, not absolute
        /// margins, so a negative value widens the margin (see InitializeDocumentWriter).
        /// </summary>
        protected float LeftMargin { get; set; }
        protected float RightMargin { get; set; }
        protected float TopMargin { get; set; }
        protected float BottomMargin { get; set; }
        protected BaseColor BackgroundColor { get; set; }

        //Fonts
        iTextSharp.text.Font _footerFont = null;
        /// <summary>
        /// Each font getter falls back to DefaultFont and caches it while its field is null;
        /// assigning null makes the next read fall back again.
        /// </summary>
        protected iTextSharp.text.Font FooterFont { get { if (_footerFont == null) _footerFont = DefaultFont; return _footerFont; } set { _footerFont = value; } }
        iTextSharp.text.Font _headerFont = null;
        protected iTextSharp.text.Font HeaderFont { get { if (_headerFont == null) _headerFont = DefaultFont; return _headerFont; } set { _headerFont = value; } }
        iTextSharp.text.Font _signFont = null;
        protected iTextSharp.text.Font SignFont { get { if (_signFont == null) _signFont = DefaultFont; return _signFont; } set { _signFont = value; } }
        iTextSharp.text.Font _contentFont = null;
        protected iTextSharp.text.Font ContentFont { get { if (_contentFont == null) _contentFont = DefaultFont; return _contentFont; } set { _contentFont = value; } }
        iTextSharp.text.Font _linkFont = null;
        protected iTextSharp.text.Font LinkFont { get { if (_linkFont == null) _linkFont = DefaultFont; return _linkFont; } set { _linkFont = value; } }
        iTextSharp.text.Font _defaultFont = null;
        /// <summary>
        /// Created on first read as Verdana 10 normal black.
        /// </summary>
        protected iTextSharp.text.Font DefaultFont { get { if (_defaultFont == null) _defaultFont = iTextSharp.text.FontFactory.GetFont("Verdana", 10, Font.NORMAL, new BaseColor(0, 0, 0)); return _defaultFont; } set { _defaultFont = value; } }
        protected String GetCurrency(String c)
        {
            // Maps the two codes shown to their ISO currency codes; any other input, including
            // null, goes to default and yields an empty string.
            switch (c)
            {
                case "US": return "USD";
                case "AR": return "ARS"; 
                default: return "";
            };
                    
        }

        protected string FormatMoney(decimal? value, int decimalPlaces = 2)
        {
            // Uses the es-AR number format's group and decimal separators and its default decimal
            // count; a null value gives an empty string.
            var formatInfo = new System.Globalization.CultureInfo("es-AR", false).NumberFormat;

            return value.HasValue ? value.Value.ToString("N", formatInfo) : "";
        }

        //Virtual methods
        protected virtual void AddHeader()
        {
            // Loaded from an images folder under the application base directory and scaled to
            // exactly 165 by 70 points, regardless of its own aspect ratio.
            var Logo = iTextSharp.text.Image.GetInstance(System.AppDomain.CurrentDomain.BaseDirectory + "/images/logo.png");

            Logo.ScaleAbsolute(165, 70);

            // Relative widths 65:35 give the logo the left column and the address block the right
            // one.
            var HeaderTable = GenerateTable(this.PageWidth, new float[] { 65, 35 });

            var HeaderLogoCell = new PdfPCell();
            HeaderLogoCell.AddElement(Logo);
            HeaderLogoCell.Border = 0;
            HeaderTable.AddCell(HeaderLogoCell);

            var HeaderTextCell = new PdfPCell();
            HeaderTextCell.Border = 0;
            HeaderTextCell.AddElement(new Paragraph("Aseguradora Ejemplo", FontFactory.GetFont("Verdana", 9, Font.BOLD, new BaseColor(0, 0, 0))));
		
            HeaderTextCell.AddElement(new Paragraph("Av. Ejemplo 123 Piso 1°", HeaderFont));
            HeaderTextCell.AddElement(new Paragraph("(C0000AAA) Buenos Aires-Argentina", HeaderFont));
            HeaderTextCell.AddElement(new Paragraph("Tel:0800-555-0100", HeaderFont));
            HeaderTextCell.AddElement(new Paragraph("www.aseguradora.example", HeaderFont));
            HeaderTable.AddCell(HeaderTextCell);
            // AddTable counts this 45-point gap when it lowers _y.
            HeaderTable.SpacingAfter = 45;

            AddTable(HeaderTable, Position.NONE);

            //Date
            var dt = DateTime.Now;
            var DateTable = GenerateTable(this.PageWidth, new float[] { 70, 30 });
            // The month name comes from the Spanish culture; the single cell spans both columns,
            // so its right alignment is measured against the full table width.
            var DateCell = new PdfPCell(new Paragraph(string.Format("Buenos Aires, {0} de {1} de {2}.", dt.Day.ToString(), (new System.Globalization.CultureInfo("ES")).DateTimeFormat.GetMonthName(dt.Month), dt.Year.ToString()),DefaultFont));
            DateCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            DateCell.Border = 0;
            DateCell.Colspan = 2;
            DateTable.AddCell(DateCell);
            AddTable(DateTable, Position.NONE);
        }

        protected virtual PdfPTable GenerateSign(float spaceAfter = 95)
        {
            var signature = iTextSharp.text.Image.GetInstance(System.AppDomain.CurrentDomain.BaseDirectory + "/images/firma.png");

            signature.ScaleAbsolute(165, 70);

            // The two empty-string cells fill the right column with default cells, which
            // GenerateTable made borderless. That leaves two complete rows: image | blank, then
            // signer text | blank. An incomplete row would not be rendered.
            var SignatureTable = GenerateTable(this.PageWidth, new float[] { 40, 60 });

            var SignatureImgCell = new PdfPCell();
            SignatureImgCell.AddElement(signature);
            SignatureImgCell.Border = 0;
            SignatureImgCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            SignatureTable.AddCell(SignatureImgCell);

            SignatureTable.AddCell("");

            var SignatureTextCell = new PdfPCell();
            SignatureTextCell.Border = 0;
            var signerName = new Paragraph("Juan Ejemplo", SignFont); signerName.Alignment = Element.ALIGN_CENTER; SignatureTextCell.AddElement(signerName);
            var signerPosition = new Paragraph("Gerente de Operaciones", SignFont); signerPosition.Alignment = Element.ALIGN_CENTER; SignatureTextCell.AddElement(signerPosition);
            var signerArea = new Paragraph("Vida Individual", SignFont); signerArea.Alignment = Element.ALIGN_CENTER; SignatureTextCell.AddElement(signerArea);
            SignatureTable.AddCell(SignatureTextCell);
            SignatureTable.AddCell("");

            // Defaults to 95 points of space below the signature block when flowed.
            SignatureTable.SpacingAfter = spaceAfter;

            return SignatureTable;
        }


        protected virtual PdfPTable GenerateFooterMessage()
        {
            var MsgRoot = GenerateTable(this.PageWidth, new float[] { 40, 60 });
            // One cell spanning both columns forms a single full row, so the 40:60 widths have no
            // visible effect.
            MsgRoot.AddCell(GenerateCell("Aprovechamos la oportunidad para saludarlo muy cordialmente.", FontFactory.GetFont("Verdana", 10, iTextSharp.text.Font.NORMAL,new BaseColor(0, 0, 0))
                        , Element.ALIGN_LEFT, Element.ALIGN_TOP, 2));

            return MsgRoot;
        }

        /// <summary>
        /// Empty hook run between header and footer; subclasses override it to flow their body
        /// tables through AddTable.
        /// </summary>
        protected virtual void AddContent()
        {

        }

        protected virtual void AddFooter()
        {
            // Message and signature are nested as cells of a one-column table and flowed, so they
            // follow whatever AddContent produced.
            var PolicyMessage = GenerateFooterMessage();
            var Sign = GenerateSign();

            var Table = GenerateTable(this.PageWidth, new float[] { 100 });
            Table.AddCell(PolicyMessage);
            Table.AddCell(Sign);

            AddTable(Table, Position.NONE);

            // The contact block is one centered cell, wrapped in two one-column tables and pinned
            // to the page bottom instead of flowing.
            var rootTable = GenerateTable(this.PageWidth, new float[] { 100 });
            var rootCell = new PdfPCell();
            rootCell.Border = 0;
            rootCell.HorizontalAlignment = Element.ALIGN_CENTER;


            var contactIntro = new Paragraph("Si tuviera alguna consulta, por favor no dude en contactarse con:", FooterFont); contactIntro.Alignment = Element.ALIGN_CENTER;
            rootCell.AddElement(contactIntro);
            Paragraph lifePlanner = new Paragraph("- Su Life Planner", FooterFont);
            // A copy of FooterFont is shrunk to 6 points for the registered mark, so FooterFont
            // itself keeps its size.
            var font = new iTextSharp.text.Font(FooterFont);
            font.Size = 6;
            lifePlanner.Add(new Chunk("® ", font));
            // Lp comes from Generate's argument; LpTel is empty unless a subclass assigns it.
            lifePlanner.Add(new Chunk(string.Format(" {0}, Tel. {1}", Lp, LpTel), FooterFont));
            lifePlanner.Alignment = Element.ALIGN_CENTER;
            rootCell.AddElement(lifePlanner);
            var customerService = new Paragraph("- Departamento de Atención al Asegurado, Tel. 0-800-555-0100", FooterFont); customerService.Alignment = Element.ALIGN_CENTER;
            rootCell.AddElement(customerService);
            Paragraph email = new Paragraph("- E-mail: ", FooterFont); email.Alignment = Element.ALIGN_CENTER;
            // The mailto reference turns the address into a clickable link in the PDF.
            Anchor anchor1 = new Anchor("atencionalasegurado@aseguradora.example", LinkFont);
            anchor1.Reference = "mailto:atencionalasegurado@aseguradora.example";
            email.Add(anchor1);
            rootCell.AddElement(email);
            var ssnRegistration = new Paragraph("N° de Inscripción SSN: 00000", FooterFont); ssnRegistration.Alignment = Element.ALIGN_CENTER;
            rootCell.AddElement(ssnRegistration);
            Paragraph superintendence = new Paragraph("- Superintendencia de Seguros de la Nación: 0800-666-8400 ", FooterFont); superintendence.Alignment = Element.ALIGN_CENTER;
            Anchor anchor2 = new Anchor("www.ssn.gob.ar", LinkFont);
            anchor2.Reference = "https://www.ssn.gob.ar";
            superintendence.Add(anchor2);
            rootCell.AddElement(superintendence);

            rootTable.AddCell(rootCell);

            var footerTable = GenerateTable(this.PageWidth, new float[] { 100 });
            footerTable.AddCell(rootTable);
            
            AddTable(footerTable, Position.BOTTOM);
        }

        protected virtual void InitializeParameters()
        {
            // A4 with margin offsets: for example, LeftMargin -45 makes the left margin the
            // default 36 plus 45, which is 81 points.
            this.PageSize = iTextSharp.text.PageSize.A4;
            this.LeftMargin = -45;
            this.RightMargin = -38;
            this.TopMargin = 2;
            this.BottomMargin = 8;
            this.BackgroundColor = BaseColor.White;

            // ContentFont is not assigned here, so it falls back to DefaultFont.
            this.FooterFont = FontFactory.GetFont("Verdana", 10, iTextSharp.text.Font.NORMAL,new BaseColor(0, 0, 0));
            this.HeaderFont = FontFactory.GetFont("Verdana", 9, iTextSharp.text.Font.NORMAL, new BaseColor(119, 118, 118));
            this.LinkFont = FontFactory.GetFont("Verdana", 10, iTextSharp.text.Font.UNDERLINE, new BaseColor(0, 0, 255));
            this.SignFont = FontFactory.GetFont("Arial", 11, iTextSharp.text.Font.NORMAL, new BaseColor(0, 0, 0));
        }

        //Base methods
        protected MemoryStream Generate(string lp)
        {
            // Order matters: parameters must be set before InitializeDocumentWriter reads PageSize
            // and the margins. Open must precede any Add. InitYCoordinate needs Document to exist,
            // or _y would be -1.
            this.Lp = lp;
            InitializeParameters();
            // The caller owns the returned stream, which is left open and rewound to position 0
            // for reading.
            var msReport = new MemoryStream();
            InitializeDocumentWriter(msReport);
            this.Document.Open();
            InitYCoordinate();

            AddHeader();
            AddContent();
            AddFooter();
            // Close writes the rest of the PDF; because Writter.CloseStream is false, the
            // MemoryStream stays usable afterwards.
            this.Document.Close();

            msReport.Flush();
            msReport.Position = 0;
            return msReport;
        }

        //Helper methods for report generation
        protected PdfPTable GenerateTable(float width, params float[] colWidths)
        {
            // TotalWidth gives an absolute width, which TotalHeight and WriteSelectedRows need;
            // WidthPercentage 100 governs the width when the document flows the table. Column
            // widths are relative, so {65, 35} splits the width 65:35.
            PdfPTable table = new PdfPTable(colWidths);
            table.TotalWidth = width;
            table.WidthPercentage = 100;
            // Cells added as plain strings or nested tables take DefaultCell's settings, so they
            // are borderless too.
            table.DefaultCell.Border = 0;
            return table;
        }

        public float PageWidth
        {
            get
            {
                // Usable width between the margins: for example, A4's 595 points minus margins of
                // 81 and 74 gives 440.
                if (this.Document != null)
                    return this.Document.PageSize.Width - (this.Document.LeftMargin + this.Document.RightMargin);
                return -1;
            }
        }
        protected enum Position { TOP, BOTTOM, LEFT, RIGHT, NONE };

        protected void AddTable(PdfPTable table, Position position = Position.NONE)
        {
            switch (position)
            {
                case Position.NONE:
                    // yBox keeps the position before the add, which is needed to measure how much
                    // of the table spilled onto the next page.
                    var yBox = _y;
                    this.Document.Add(table);
                    _y -= (table.TotalHeight + table.SpacingAfter);

                    _y -= table.SpacingBefore;

                    // A negative _y means the table ran past the page. _y restarts at the next
                    // page's top and is lowered by the spilled length. That length is the table
                    // height with spacing, minus both margins, minus (old _y minus bottom margin).
                    // Example: A4, margins 34/28, old _y 100, 200-point table. Then yBox = 72,
                    // length = 200-28-34-72 = 66, and new _y = 808-66 = 742.
                    if (_y < 0)
                    {
                        yBox -= this.Document.BottomMargin;
                        var tableLength = table.TotalHeight + table.SpacingBefore + table.SpacingAfter;
                        tableLength -= this.Document.BottomMargin;
                        tableLength -= this.Document.TopMargin;
                        tableLength -= yBox;

                        InitYCoordinate();
                        _y -= tableLength;
                        
                    }
                    return;

                case Position.TOP:
                    // Written at the top margin straight onto the page content, outside the
                    // document flow, while _y is lowered as if the table had been flowed.
                    table.WriteSelectedRows(0, -1, Document.LeftMargin, FirstPositionY, Writter.DirectContent);
                    _y -= (table.TotalHeight + table.SpacingAfter);

                    _y -= table.SpacingBefore;
                    return;

                case Position.BOTTOM:
                    // Starts a new page when the space left below the flowed content cannot hold
                    // the footer area.
                    if (_y < table.TotalHeight + Document.BottomMargin)
                    {
                        this.Document.NewPage();
                    }
                    // WriteSelectedRows takes the table's top edge, so adding the height to the
                    // bottom margin puts the table's bottom on that margin. Spacing after lifts it
                    // and spacing before lowers it; for example, margin 28 and a 120-point table
                    // give a top at 148.
                    var y = this.Document.BottomMargin + table.TotalHeight;
                    y -= table.SpacingBefore;
                    y += table.SpacingAfter;
                    table.WriteSelectedRows(0, -1, Document.LeftMargin, y, Writter.DirectContent);
                    return;
            }
        }

        protected PdfPCell GenerateCell(string text, iTextSharp.text.Font font, int horizontalAlign = Element.ALIGN_LEFT, int verticalAlign = Element.ALIGN_TOP, int colspan = 1, int rowspan = 1, int border = 0, float leading = -1, float multiplyLeading = -1)
        {
            // se tiene que crear un chunk antes de crear la celda
            var chunk = new Paragraph(text, font);
            // -1 is the default meaning "leave as is"; any value from 0 up overrides the
            // paragraph's leading.
            if (leading > -1) chunk.Leading = leading;
            if (multiplyLeading > -1) chunk.MultipliedLeading = multiplyLeading;
            chunk.Alignment = horizontalAlign;
            var cell = new PdfPCell(chunk);
            cell.VerticalAlignment = verticalAlign;
            // Alignment is set on both the paragraph and the cell, so it holds whether the cell
            // renders in text mode or composite mode.
            cell.HorizontalAlignment = horizontalAlign;
            cell.Colspan = colspan;
            cell.Rowspan = rowspan;
            cell.Border = border;
            return cell;
        }

        protected PdfPCell CombineCells(PdfPCell leftCell, PdfPCell rightCell, float leftPercentCell, float rightPercentCell, int border = 0)
        {
            // The nested table is given the full page width whatever cell it ends up in; the two
            // percents are relative column widths.
            var mainTable = GenerateTable(this.PageWidth, new float[] { leftPercentCell, rightPercentCell });
            mainTable.AddCell(leftCell);
            mainTable.AddCell(rightCell);
            // AddElement switches the cell to composite mode, so its empty text is dropped and
            // only the nested table shows; border applies to the outer cell.
            var mainCell = GenerateCell(string.Empty, new iTextSharp.text.Font(), Element.ALIGN_LEFT, Element.ALIGN_TOP, 1, 1, border);
            mainCell.AddElement(mainTable);
            return mainCell;
        }

        private void InitYCoordinate() { _y = FirstPositionY; }
        /// <summary>
        /// Top of the writable area in points from the page bottom, for example 842 - 34 = 808 on
        /// A4; -1 before a document exists.
        /// </summary>
        private float FirstPositionY { get { return (this.Document != null) ? (this.Document.PageSize.Height - this.Document.TopMargin) : -1; } }

        private void InitializeDocumentWriter(Stream stream)
        {
            this.Document = new Document(this.PageSize);
            // Each configured margin is subtracted from the new Document's default margin, so
            // negative values widen the margins and positive ones narrow them.
            this.Document.SetMargins(
                this.Document.LeftMargin - this.LeftMargin,
                this.Document.RightMargin - this.RightMargin,
                this.Document.TopMargin - this.TopMargin,
                this.Document.BottomMargin - this.BottomMargin);

            Writter =  PdfWriter.GetInstance(this.Document, stream);
            // Keeps Document.Close from closing the MemoryStream that Generate returns.
            Writter.CloseStream = false;
        }
    }
}
