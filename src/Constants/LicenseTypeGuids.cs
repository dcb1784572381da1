/*
 * Publishes fixed license type identifiers as read-only static Guid properties. Each getter parses
 * its literal and builds a new Guid on every read, so nothing is cached and callers compare by
 * value, which Guid equality does. All 32 literals are distinct, so each property stands for one
 * license type. Parsing ignores case, so the lowercase and uppercase literals give values that
 * compare normally.
 */
using System;

namespace QUASAREN.Platform.Constants
{
    public static class LicenseTypeGuids
    {
        public static Guid Author
        {
            // A malformed literal would throw FormatException only when its property is read, not
            // when the class loads, because the parsing happens inside each getter.
            get { return new Guid("acc22faf-3183-4ba7-bbad-3a0380ae1a68"); }
        }

        /// <summary>
        /// The property names are the only labels, and the class has no reverse lookup from a Guid
        /// to its name. Code that receives a Guid must compare it against each property in turn.
        /// </summary>
        public static Guid NASAdministrator
        {
            get { return new Guid("d9ce4a1e-a0c7-4dfc-a6ae-4eb5d964a14d"); }
        }

        public static Guid NonPhysicianAuthor
        {
            get { return new Guid("6654de3f-2d28-4172-8b3c-c1aa44121e70"); }
        }

        /// <summary>
        /// The upper-case hex in this and later literals does not matter, because Guid parsing
        /// ignores case and ToString always returns lower case. Stored text should therefore be
        /// compared as Guid values, not as strings.
        /// </summary>
        public static Guid StreamingSpeech
        {
            get { return new Guid("61185477-1D51-4005-B38B-15F684FEB0BF"); }
        }

        public static Guid DMMR
        {
            get { return new Guid("38C51B7B-84E1-4340-8A28-91296A32AB74"); }
        }

        public static Guid CAPD
        {
            get { return new Guid("674115F5-A951-4987-A551-26237C3BD146"); }
        }

        public static Guid CLU
        {
            get { return new Guid("ECFF908F-20FF-47F2-9F99-2068683EA61D"); }
        }

        public static Guid TurboRecorder
        {
            get { return new Guid("80664F44-CABA-4ACD-8DE2-30A027FADEEA"); }
        }

        public static Guid QuantimCAC
        {
            get { return new Guid("989BE20C-587C-4D18-A6D1-84767DECCC1D"); }
        }

        public static Guid DMicMobile
        {
            get { return new Guid("B46123E9-B90B-4FDA-B2A3-D7C0459FAD7A"); }
        }

        public static Guid DragonMedicalWorkflowEdition
        {
            get { return new Guid("239E7BD3-1A05-483F-90B3-9E9C7F48C63F"); }
        }

        public static Guid CaptureServicesForMobile
        {
            get { return new Guid("7227C96A-EC09-48D3-8409-68D7F248245B"); }
        }

        public static Guid CaptureServicesForDesktop
        {
            get { return new Guid("BEA373FC-72F2-473D-AEE8-583A1D1A1A8F"); }
        }

        public static Guid PhysicianQualityReportingSystem
        {
            get { return new Guid("DF98429D-7EF1-4E11-AB5B-14FE58B2B98D"); }
        }

        public static Guid ClinicalGuidelines
        {
            get { return new Guid("799016BF-366D-4E47-81BA-BDB5009F3A16"); }
        }

        /// <summary>
        /// The lettered series that starts here are separate values, and nothing in the Guids
        /// encodes the letter or any order. Membership in a series has to be tested against each
        /// property.
        /// </summary>
        public static Guid DragonCorporateEditionTypeA
        {
            get { return new Guid("DCD39C48-56E2-4B21-BF63-4E3E02FADE5F"); }
        }

        public static Guid DragonCorporateEditionTypeB
        {
            get { return new Guid("F9DC2B47-FA75-4831-A969-089777F2D17B"); }
        }

        public static Guid DragonCorporateEditionTypeC
        {
            get { return new Guid("15EF51A2-0403-49BB-A509-3C488B4C4508"); }
        }

        public static Guid DragonCorporateEditionTypeD
        {
            get { return new Guid("F23401A8-D424-46EB-8103-297C4E0693EC"); }
        }

        public static Guid DragonMedicalAdvisor
        {
            get { return new Guid("F36D0980-31AE-405D-8480-A74EFCB6A8D3"); }
        }

        public static Guid SearchICD
        {
            get { return new Guid("A83F6BDC-EF6F-43AC-924F-3E1F7841717E"); }
        }

        public static Guid DPISubscriptionLegal
        {
            get { return new Guid("597F490F-CBC6-4297-93AB-10362FE189AF"); }
        }

        public static Guid DragonPublicSafety
        {
            get { return new Guid("4847823E-10FE-4291-ACE1-28D130376316"); }
        }

        public static Guid DragonNaturallySpeakingF
        {
            get { return new Guid("54B1095A-0B9B-4F9C-A26E-7E4BF91D8C03"); }
        }

        public static Guid DragonNaturallySpeakingG
        {
            get { return new Guid("78246B69-6C31-45D0-8F6D-A44B171EE167"); }
        }

        /// <summary>
        /// These two identifiers are separate from CLU above, so holding one Guid does not imply
        /// the other.
        /// </summary>
        public static Guid CLUAdminServices
        {
            get { return new Guid("874ADCB6-9487-4DF2-B733-FA743B0714AA"); }
        }

        public static Guid CLUPurgeServices
        {
            get { return new Guid("C6FBC53B-990D-452F-9805-96157C72AE55"); }
        }

        public static Guid HCCContentPack
        {
            get { return new Guid("66D2A163-1C86-44E1-BE0D-91503F4CEE1B"); }
        }

        public static Guid CAPDContentPackB
        {
            get { return new Guid("1D092FC7-8A42-4DAF-B359-E957C0F91D83"); }
        }

        public static Guid CAPDContentPackC
        {
            get { return new Guid("2D1D4DAD-F8D1-4DE2-98B0-78AAD6337B6E"); }
        }

        public static Guid CAPDContentPackD
        {
            get { return new Guid("200632D1-B5FD-4239-B9D0-6ADDFA02466D"); }
        }

        public static Guid CAPDContentPackE
        {
            get { return new Guid("9D3B46F1-BE70-49BF-81CF-6151E56E52BF"); }
        }
    }
}
