/*
 * Defines the Entity Framework 6 context for the customer access database: one DbSet per table,
 * explicit primary keys for tables with composite keys, and foreign-key column names for the
 * transaction tables, whose entities link through navigation properties instead of key properties.
 * The constructor turns off lazy loading and proxies, so related rows load only through explicit
 * Include calls. It also sets the sliding two-hour lifetime used by FromCache queries.
 */
using CustomerAccess.Model.Account;
using CustomerAccess.Model.Audit;
using CustomerAccess.Model.Clients;
using CustomerAccess.Model.Documentations;
using CustomerAccess.Model.Policies;
using CustomerAccess.Model.Products;
using CustomerAccess.Model.Transaction;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Runtime.Caching;
using Z.EntityFramework.Plus;

namespace CustomerAccess.Repository
{
    public class GenericDbContext : DbContext
    {
        public DbSet<Policies> Policies { get; set; }
        public DbSet<Payments> Payments { get; set; }
        public DbSet<StatusPols> StatusPols { get; set; }
        public DbSet<RentaDiaria> RentaDiaria { get; set; }
        public DbSet<Addresses> Addresses { get; set; }
        public DbSet<Beneficiaries> Beneficiaries { get; set; }
        public DbSet<Clients> Clients { get; set; }
        public DbSet<EMails> EMails { get; set; }
        public DbSet<PhoneNumbers> PhoneNumbers { get; set; }
        public DbSet<Products> Products { get; set; }
        public DbSet<MovementHistory> MovementHistory { get; set; }
        public DbSet<StatusProds> StatusProds { get; set; }
        public DbSet<Faqs> Faqs { get; set; }
        public DbSet<FormClients> FormClients { get; set; }
        public DbSet<GroupsDocs> GroupsDocs { get; set; }
        public DbSet<TypeDocs> TypeDocs { get; set; }
        public DbSet<DocumentLetters> DocumentLetters { get; set; }
        public DbSet<Users> Users { get; set; }
        public DbSet<ChangeAddressRequest> ChangeAddressRequests { get; set; }
        public DbSet<Country> Countries { get; set; }
        public DbSet<Province> Provinces { get; set; }
        public DbSet<ChangeMailRequest> ChangeMailRequests { get; set; }
        public DbSet<ChangePhoneRequest> ChangePhoneRequests { get; set; }

        public DbSet<TransactionType> TransactionTypes { get; set; }
        public DbSet<TransactionRequests> TransactionRequests { get; set; }
        public DbSet<TransactionState> TransactionStates { get; set; }
        public DbSet<AuditObjects> AuditObjects { get; set; }
        public DbSet<SignatureRequest> SignatureRequests { get; set; }

        public GenericDbContext() : base()
        {
            // With both off, navigation properties such as Province or TransactionRequest stay
            // null after a query unless the query names them in Include, and entities come back as
            // the plain model classes rather than generated subclasses.
            this.Configuration.LazyLoadingEnabled = false;
            this.Configuration.ProxyCreationEnabled = false;
            // DefaultCacheItemPolicy is static, so each new context sets it again for the whole
            // process; a FromCache result stays in memory until two hours pass without it being
            // read, and each read restarts that window.
            QueryCacheManager.DefaultCacheItemPolicy = new CacheItemPolicy
            {
                SlidingExpiration = TimeSpan.FromHours(2)
            };
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            // With this convention removed, EF no longer configures cascading deletes for required
            // one-to-many links, so dependent rows are not removed together with their parent.
            modelBuilder.Conventions.Remove<System.Data.Entity.ModelConfiguration.Conventions.OneToManyCascadeDeleteConvention>();
            // A payment is identified by its application plus its sequence number, so
            // ApplicationId "A1" with SeqNo 1 and SeqNo 2 are two rows; Find on this set needs
            // both values, in this order.
            modelBuilder.Entity<Payments>().HasKey(e => new { e.ApplicationId, e.SeqNo });
            modelBuilder.Entity<Addresses>().HasKey(e => new { e.ClientId, e.Seq});
            modelBuilder.Entity<Beneficiaries>().HasKey(e => new { e.ApplicationId, e.SeqNum });
            modelBuilder.Entity<EMails>().HasKey(e => new { e.ClientId, e.Seq });
            modelBuilder.Entity<MovementHistory>().HasKey(e => new { e.ApplicationId, e.Coverage,e.Transact,e.Sequence });
            modelBuilder.Entity<PhoneNumbers>().HasKey(e => new { e.ClientId, e.Seq });


            //Transaction New data

            modelBuilder.Entity<Country>().HasKey(e => e.Id);
            // MapKey names the foreign-key column without a property on the entity, so a Province
            // row holds its country in IdCountry; HasRequired makes that column non-nullable, and
            // WithMany() gives Country no back-collection.
            modelBuilder.Entity<Province>().HasKey(e => e.Id).HasRequired(e => e.Country).WithMany().Map(e => e.MapKey("IdCountry"));
            modelBuilder.Entity<ChangeAddressRequest>().HasKey(e => e.Id);
            modelBuilder.Entity<ChangeAddressRequest>().HasRequired(e => e.Province).WithMany().Map(e => e.MapKey("IdProvince"));
            modelBuilder.Entity<ChangeMailRequest>().HasKey(e => e.Id);
            modelBuilder.Entity<ChangePhoneRequest>().HasKey(e => e.Id);
            modelBuilder.Entity<TransactionState>().HasKey(e => e.Id);
            modelBuilder.Entity<TransactionType>().HasKey(e => e.Id);
            // A transaction request references its policy, type and state only through these
            // mapped columns, and all three are required, so none of them is nullable.
            modelBuilder.Entity<TransactionRequests>().HasKey(e => e.Id).HasRequired(e => e.Policy).WithMany().Map(e => e.MapKey("ApplicationId"));
            modelBuilder.Entity<TransactionRequests>().HasRequired(e => e.TransactionType).WithMany().Map(e => e.MapKey("TransactionTypeId"));
            modelBuilder.Entity<TransactionRequests>().HasRequired(e => e.TransactionState).WithMany().Map(e => e.MapKey("TransactionStateId"));
            modelBuilder.Entity<ChangeAddressRequest>().HasRequired(e => e.Province).WithMany().Map(e => e.MapKey("IdProvince"));
            // This relationship is optional, so ProcedureNumber is nullable and a signature
            // request can exist with no linked transaction request.
            modelBuilder.Entity<SignatureRequest>().HasKey(e => e.Id).HasOptional(e => e.TransactionRequest).WithMany().Map(e => e.MapKey("ProcedureNumber"));
        }


    }
}
