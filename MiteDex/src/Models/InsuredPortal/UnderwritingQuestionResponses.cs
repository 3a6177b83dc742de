/*
 * Answers to the underwriting questionnaire. Each yes-or-no question is a nullable bool, so an
 * answer can stay null as well as true or false. Several questions have a matching Description
 * string, and two are typed as object.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class UnderwritingQuestionResponses
    {
        /// <summary>
        /// Paired with the Description string that follows. The same pairing holds for the felony,
        /// insurance fraud, at-fault accidents, someone else's car and preexisting damage
        /// questions.
        /// </summary>
        public bool? AnyDriverLicenseRevokedSuspended { get; set; }

        public string AnyDriverLicenseRevokedSuspendedDescription { get; set; }

        public bool? AnyoneConvictedOfFelonyInLast10Years { get; set; }

        public string AnyoneConvictedOfFelonyInLast10YearsDescription { get; set; }

        public bool? BusinessUse { get; set; }

        public bool? ConvictedOfInsuranceFraud { get; set; }

        public string ConvictedOfInsuranceFraudDescription { get; set; }

        public bool? FailedToDiscloseHouseholdResidents { get; set; }

        public bool? GreaterThanNAtFaultAccidentsInYMonths { get; set; }

        public string GreaterThanNAtFaultAccidentsInYMonthsDescription { get; set; }

        /// <summary>
        /// The Medical properties form one group of per-condition answers, and none of them has a
        /// description field.
        /// </summary>
        public bool? MedicalAnyDiseaseInterfereWithExtremities { get; set; }

        public bool? MedicalArthritis { get; set; }

        public bool? MedicalCerebralPalsy { get; set; }

        public bool? MedicalDiabetes { get; set; }

        public bool? MedicalEmotionalDisorder { get; set; }

        public bool? MedicalEpilepsy { get; set; }

        public bool? MedicalHearingImpairment { get; set; }

        public bool? MedicalHeartAttack { get; set; }

        public bool? MedicalLossOfLimbUncompensatedWhenNecessary { get; set; }

        public bool? MedicalMentalDisorder { get; set; }

        public bool? MedicalMultipleSclerosis { get; set; }

        public bool? MedicalNeurologicalDisease { get; set; }

        public bool? MedicalPolio { get; set; }

        public bool? MedicalStroke { get; set; }

        public bool? MedicalVisualImpairment { get; set; }

        public bool? MexicoUse { get; set; }

        /// <summary>
        /// Typed as object, unlike the other questions, so any value shape is stored without
        /// checks.
        /// </summary>
        public object MoreThanNStops { get; set; }

        public object PhysicalOrMentalImpairment { get; set; }

        public bool? SomeoneElsesCar { get; set; }

        public string SomeoneElsesCarDescription { get; set; }

        public bool? VehiclePreexistingDamage { get; set; }

        public string VehiclePreexistingDamageDescription { get; set; }
    }
}
