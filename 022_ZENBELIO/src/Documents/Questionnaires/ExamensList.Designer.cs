using System;

namespace ZENBELIO.Documents.Questionnaires
{
    public static class ExamensList
    {
        public static System.Collections.ArrayList getNames()
        {
            return new System.Collections.ArrayList()
            {
                "E001.doc",
                "E100.doc",
                "E310.doc",
                "E320.doc",
                "E330.doc",
                "E335.doc",
                "E370.doc",
                "E380.doc",
                "E385.doc",
                "E405.doc",
                "E410.doc",
                "E420.doc",
                "E450.doc",
                "E507.doc",
                "E509.doc",
                "E510.doc",
                "E515.xls",
                "E520.doc",
                "E625.doc",
                "E635.doc",
                "E637.xls",
                "E666.doc",
                "E668.doc",
                "E669.doc",
                "E670.doc",
                "E680.doc",
                "E700.doc",
                "---",
                "EA105.doc",
                "EB105.doc",
                "EC105.doc",
                "ED105.doc",
                "EE105.doc",
                "EL105.doc",
                "EN105.doc",
                "EU105.doc",
                "EW105.doc",
                "---",
                "EAA105.doc",
                "EBB105.doc",
                "ECC105.doc",
                "EFF105.doc",
                "EGG105.doc",
                "EKK105.doc",
                "EUU105.doc",
                "EUU110.doc"
            };
        }

        public static byte[] getResource(String fileName)
        {
            byte[] resource = null;

            switch (fileName)
            {
                case ("E001.doc"): resource = Examens.E001; break;
                case ("E100.doc"): resource = Examens.E100; break;
                case ("E310.doc"): resource = Examens.E310; break;
                case ("E320.doc"): resource = Examens.E320; break;
                case ("E330.doc"): resource = Examens.E330; break;
                case ("E335.doc"): resource = Examens.E335; break;
                case ("E370.doc"): resource = Examens.E370; break;
                case ("E380.doc"): resource = Examens.E380; break;
                case ("E385.doc"): resource = Examens.E385; break;
                case ("E405.doc"): resource = Examens.E405; break;
                case ("E410.doc"): resource = Examens.E410; break;
                case ("E420.doc"): resource = Examens.E420; break;
                case ("E450.doc"): resource = Examens.E450; break;
                case ("E507.doc"): resource = Examens.E507; break;
                case ("E509.doc"): resource = Examens.E509; break;
                case ("E510.doc"): resource = Examens.E510; break;
                case ("E515.xls"): resource = Examens.E515; break;
                case ("E520.doc"): resource = Examens.E520; break;
                case ("E625.doc"): resource = Examens.E625; break;
                case ("E635.doc"): resource = Examens.E635; break;
                case ("E637.xls"): resource = Examens.E637; break;
                case ("E666.doc"): resource = Examens.E666; break;
                case ("E668.doc"): resource = Examens.E668; break;
                case ("E669.doc"): resource = Examens.E669; break;
                case ("E670.doc"): resource = Examens.E670; break;
                case ("E680.doc"): resource = Examens.E680; break;
                case ("E700.doc"): resource = Examens.E700; break;
                case ("EA105.doc"): resource = Examens.EA105; break;
                case ("EAA105.doc"): resource = Examens.EAA105; break;
                case ("EB105.doc"): resource = Examens.EB105; break;
                case ("EBB105.doc"): resource = Examens.EBB105; break;
                case ("EC105.doc"): resource = Examens.EC105; break;
                case ("ECC105.doc"): resource = Examens.ECC105; break;
                case ("ED105.doc"): resource = Examens.ED105; break;
                case ("EE105.doc"): resource = Examens.EE105; break;
                case ("EFF105.doc"): resource = Examens.EFF105; break;
                case ("EGG105.doc"): resource = Examens.EGG105; break;
                case ("EKK105.doc"): resource = Examens.EKK105; break;
                case ("EL105.doc"): resource = Examens.EL105; break;
                case ("EN105.doc"): resource = Examens.EN105; break;
                case ("EU105.doc"): resource = Examens.EU105; break;
                case ("EUU105.doc"): resource = Examens.EUU105; break;
                case ("EUU110.doc"): resource = Examens.EUU110; break;
                case ("EW105.doc"): resource = Examens.EW105; break;
            }

            return resource;
        }

        public static String getName(String fileName)
        {
            String name = "";

            switch (fileName)
            {
                case ("E001.doc"): name = "E001 - Index d’un dossier de mission d’examen"; break;
                case ("E100.doc"): name = "E100 - Transmission du rapport"; break;
                case ("E310.doc"): name = "E310 - Liste de contrôle — Achèvement de la mission d’examen"; break;
                case ("E320.doc"): name = "E320 - Notes sur les décisions significatives"; break;
                case ("E330.doc"): name = "E330 - Feuille de travail — Questions à discuter"; break;
                case ("E335.doc"): name = "E335 - Feuille de travail — Liste des anomalies détectées"; break;
                case ("E370.doc"): name = "E370 - Feuille de travail – Questions à examiner ultérieurement"; break;
                case ("E380.doc"): name = "E380 - Programme d’examen de remplacement (NOV-2)"; break;
                case ("E385.doc"): name = "E385 - Notes de revue du dossier d’examen"; break;
                case ("E405.doc"): name = "E405 - Nouvelle mission — Acceptation"; break;
                case ("E410.doc"): name = "E410 - Mission récurrente — Maintien"; break;
                case ("E420.doc"): name = "E420 - Seuil de signification"; break;
                case ("E450.doc"): name = "E450 - Feuille de travail — Budget de temps"; break;
                case ("E507.doc"): name = "E507 - Feuille de travail — Procès-verbaux des réunions des responsables de la gouvernance"; break;
                case ("E509.doc"): name = "E509 - Feuille de travail — Notes sur les réunions avec la direction et d’autres parties"; break;
                case ("E510.doc"): name = "E510 - Compréhension de la nature de l’entité"; break;
                case ("E515.xls"): name = "E515 - Examen analytique"; break;
                case ("E520.doc"): name = "E520 - Plan de la mission d’examen"; break;
                case ("E625.doc"): name = "E625 - Feuille de travail — Continuité de l’exploitation"; break;
                case ("E635.doc"): name = "E635 - Feuille de travail — Estimations comptables"; break;
                case ("E637.xls"): name = "E637 - Feuille de travail — Vraisemblance de la taxe sur les ventes"; break;
                case ("E666.doc"): name = "E666 - Feuille de travail — Opérations avec les parties liées"; break;
                case ("E668.doc"): name = "E668 - Feuille de travail — Éventualités, engagements"; break;
                case ("E669.doc"): name = "E669 - Feuille de travail — Événements postérieurs à la date de clôture"; break;
                case ("E670.doc"): name = "E670 - Feuille de travail — Utilisation d’écritures de journal"; break;
                case ("E680.doc"): name = "E680 - Feuille de travail — Procédures d’examen supplémentaires (NCECF)"; break;
                case ("E700.doc"): name = "E700 - État des résultats — Procédures d’examen"; break;
                case ("EA105.doc"): name = "EA105 - Encaisse — Procédures d’examen"; break;
                case ("EAA105.doc"): name = "EAA105 - Dette bancaire — Procédures d’examen"; break;
                case ("EB105.doc"): name = "EB105 - Placements — Procédures d’examen"; break;
                case ("EBB105.doc"): name = "EBB105 - Effets à payer et dette bancaire — Procédures d’examen"; break;
                case ("EC105.doc"): name = "EC105 - Clients et autres débiteurs — Procédures d’examen"; break;
                case ("ECC105.doc"): name = "ECC105 - Comptes fournisseurs et charges à payer — Procédures d’examen"; break;
                case ("ED105.doc"): name = "ED105 - Stocks — Procédures d’examen"; break;
                case ("EE105.doc"): name = "EE105 - Prêts et avances à recevoir — Procédures d’examen"; break;
                case ("EFF105.doc"): name = "EFF105 - Impôts sur le résultat — Procédures d’examen "; break;
                case ("EGG105.doc"): name = "EGG105 - Emprunts et avances à payer — Procédures d’examen"; break;
                case ("EKK105.doc"): name = "EKK105 - Dette à long terme — Procédures d’examen"; break;
                case ("EL105.doc"): name = "EL105 - Frais payés d’avance et autres actifs — Procédures d’examen"; break;
                case ("EN105.doc"): name = "EN105 - Placements à long terme — Procédures d’examen"; break;
                case ("EU105.doc"): name = "EU105 - Immobilisations corporelles — Procédures d’examen"; break;
                case ("EUU105.doc"): name = "EUU105 - Capitaux propres — Procédures d’examen (société de personnes)"; break;
                case ("EUU110.doc"): name = "EUU110 - Capitaux propres — Procédures d’examen (capital-actions)"; break;
                case ("EW105.doc"): name = "EW105 - Actifs incorporels et écarts d’acquisition — Procédures d’examen"; break;
            }

            return name;
        }
    }
}
