// Stand-in for DoddleReport (not served by the package registry), written from its callers: a report
// over a list of objects, one field per public property, written out by a report writer.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DoddleReport
{
    public interface IReportSource
    {
        IList<PropertyInfo> Fields { get; }
        IEnumerable Items { get; }
    }

    public interface IReportWriter
    {
        void WriteReport(Report report, Stream destination);
    }

    public class Report
    {
        public Report(IReportSource source, IReportWriter writer)
        {
            Source = source;
            Writer = writer;
        }

        public IReportSource Source { get; private set; }

        public IReportWriter Writer { get; private set; }

        public void WriteReport(Stream destination)
        {
            Writer.WriteReport(this, destination);
        }
    }

    public static class ReportBuilder
    {
        public static IReportSource ToReportSource<T>(this IEnumerable<T> items)
        {
            return new EnumerableReportSource(typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead).ToList(), items);
        }

        private sealed class EnumerableReportSource : IReportSource
        {
            public EnumerableReportSource(IList<PropertyInfo> fields, IEnumerable items)
            {
                Fields = fields;
                Items = items;
            }

            public IList<PropertyInfo> Fields { get; private set; }

            public IEnumerable Items { get; private set; }
        }
    }
}
