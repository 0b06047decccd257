/*
 * Defines the Entity Framework entities for car marks and models and the context that exposes them
 * alongside offers, carcasses and transmission types. A Mark holds many Models, and each Model
 * points back to one Mark through markId and holds its own Offers. The context connects through
 * the AutoEntities connection string and turns off database initialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Web;
using AutoSearch.Classes;

namespace AutoSearch.Models
{
    public class Mark
    {
        public Mark()
        {
            // Starting with an empty set lets code add models to a new Mark before it is saved or
            // loaded.
            this.Models = new HashSet<Model>();
        }

        public Int32 id { get; set; }
        public String name { get; set; }

        public virtual ICollection<Model> Models { get; set; }
    }

    public class Model
    {
        public Model()
        {
            this.Offers = new HashSet<Offer>();
        }

        public Int32 id { get; set; }
        public String name { get; set; }
        public Int32 markId { get; set; }

        public virtual Mark Mark { get; set; }
        public virtual ICollection<Offer> Offers { get; set; }
    }

    public class AutoEntities : DbContext
    {
        static AutoEntities()
        {
            // The schema comes from App_Data/schema.sql, so EF neither creates nor checks it.
            Database.SetInitializer<AutoEntities>(null);
        }

        public AutoEntities()
            : base("name=AutoEntities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // OfferPhoto has no single key, so the pair of offer and photo is its key, and the
            // same photo cannot be stored twice for one offer.
            modelBuilder.Entity<OfferPhoto>().HasKey(a => new { a.offerId, a.photo });
        }

        public virtual DbSet<Mark> Marks { get; set; }
        public virtual DbSet<Model> Models { get; set; }
        public virtual DbSet<Offer> Offers { get; set; }
        public virtual DbSet<Carcass> Carcasses { get; set; }
        public virtual DbSet<TransmissionType> TransmissionTypes { get; set; }
    }
}
