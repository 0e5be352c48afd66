/*
 * Builds one audit record for a change to an entity of type T. The caller sets the public
 * properties and then calls Build, which copies them into a new AuditObjects. Build also reads T's
 * attributes by reflection to find the table name and key property name, and turns the change kind
 * into an action word. The builder keeps no other state, so one instance can be reused by
 * resetting its properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;
using CustomerAccess.Model.Audit;

namespace CustomerAccess.Services.Builders
{
    public class AuditObjectsBuilder<T> where T : class
    {
        public AuditTypes Type { set; get; }

        public string LastValue { set; get; }

        public string NewValue { set; get; }

        public string CurrentUser { set; get; }

        public int EntityId { set; get; }

        public string UserIp { set; get; }

        public AuditObjects Build()
        {
            var audit = new AuditObjects
            {
                Id = 0,
                User = CurrentUser,
                UserImpersonate = null,
                Table = GetTableName(),
                Property = GetKeyName(),
                LastValue = LastValue,
                NewValue = NewValue,
                FieldId = EntityId,
            };

            // ADD, EDIT and DELETE become Add, Update and Remove; any other value leaves Action
            // unset.
            switch (Type)
            {
                case AuditTypes.ADD:
                    audit.Action = "Add";
                    break;

                case AuditTypes.EDIT:
                    audit.Action = "Update";
                    break;

                case AuditTypes.DELETE:
                    audit.Action = "Remove";
                    break;
            }

            audit.Date = DateTime.Now;
            audit.Ip = UserIp;

            return audit;
        }

        private string GetTableName()
        {
            // Uses the [Table] name when T or a base class carries one, otherwise the bare class
            // name.
            var tableattr = typeof(T).GetCustomAttributes(typeof(TableAttribute), true).SingleOrDefault() as TableAttribute;
            if (tableattr == null)
            {
                return typeof(T).Name;
            }

            return tableattr.Name;
        }

        private string GetKeyName()
        {
            // Collects public properties marked [Key] directly. With several, the first one
            // reflection returns wins; with none, the name Id is assumed.
            var keys = typeof(T)
                .GetProperties()
                .Where(p => p.GetCustomAttributes(typeof(KeyAttribute), false).Count() > 0)
                .ToList();

            if (keys.Count() <= 0)
            {
                return "Id";
            }

            return keys[0].Name;
        }

        public enum AuditTypes
        {
            ADD,
            EDIT,
            DELETE
        }
    }
}
