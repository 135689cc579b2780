/*
 * Exports one customer folder into a single XML file, Data.xml, written inside that same folder.
 * export opens the writer and the root element, exportCustomer walks the customer's year
 * subfolders, and exportYear opens up to two database files per year and passes each query to
 * exportResult. exportResult turns every result row into one XML element with one child per
 * column. All methods share the one XmlTextWriter passed down, so the nesting is correct only
 * while each method ends every element it starts. Progress and skip notices go to the console.
 */
using Commons.Serialization.Database;
using System;
using System.IO;
using System.Xml;

namespace ZENBELIO.Data.Dao
{
    /// <summary>
    /// Holds only static members, so the counter field is shared by every export run in the
    /// process.
    /// </summary>
    public class DataExporter
    {
        // Just for testing purpose
        private static int counter = 0;

        /// <summary>
        /// dataPath is the customer folder itself; the output goes to Data.xml inside it, and the
        /// root element ZENBELIO holds one Client element.
        /// </summary>
        public static void export(string dataPath)
        {
            // A path-based XmlTextWriter creates or overwrites the file, and a null encoding makes
            // it write UTF-8 without an encoding attribute in the declaration.
            XmlTextWriter writer = new XmlTextWriter(dataPath + "\\Data.xml", null);
            // WriteStartDocument writes the XML declaration and must come before any element.
            writer.WriteStartDocument();
            writer.WriteStartElement("ZENBELIO");

            counter = 100;
            exportCustomer(dataPath, writer);

            // The ends mirror the starts in reverse; Close also flushes and releases the file, so
            // Data.xml is complete only after this runs.
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
        }

        /// <summary>
        /// account is a folder path, not a name: its last segment becomes the compte attribute, so
        /// a path ending in \A123 gives compte="A123".
        /// </summary>
        static void exportCustomer(string account, XmlTextWriter writer)
        {
            writer.WriteStartElement("Client");
            DirectoryInfo customer = new DirectoryInfo(account);
            writer.WriteAttributeString("compte", customer.Name);
            Console.WriteLine(customer.Name);

            // Only subfolders named exactly 2011 or 2012 are exported; other subfolders and plain
            // files are ignored, and the order is whatever GetDirectories returns, which is not
            // guaranteed to be sorted.
            foreach (DirectoryInfo year in customer.GetDirectories())
            {
                if (year.Name == "2012" || year.Name == "2011")
                {
                    exportYear(year, writer);
                    counter--;
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one Year element for a year folder, filled first from client.data and then from
        /// chiffrier.data when each exists; a folder with neither file still yields an empty Year
        /// element.
        /// </summary>
        static void exportYear(DirectoryInfo year, XmlTextWriter writer)
        {
            string chiffrierPath = year.FullName + "\\chiffrier.data";
            string clientPath = year.FullName + "\\client.data";

            writer.WriteStartElement("Year");
            writer.WriteAttributeString("value", year.Name);

            // The client database supplies the identification rows: ID and FISCALPERIOD go inside
            // Identification, while OPERATIONMODE follows it directly under Year.
            if (File.Exists(clientPath))
            {
                SqlCeDatabaseManager databaseManager = new SqlCeDatabaseManager(clientPath);
                // Open must precede every exportResult call on this manager and Close must follow
                // the last one; the chiffrier block below opens its own manager.
                databaseManager.Open();

                // Identification
                writer.WriteStartElement("Identification");
                // ID
                string sql = "select iddossier as Name, raisonSociale as CorporateName, natureActivites as ActivityType, entiteJuridique as EnterpriseType, resumeexploitation as description  from entrepriseclient";
                // The SQL aliases become the child element names, so this writes ID elements
                // holding Name, CorporateName, ActivityType, EnterpriseType and description.
                exportResult("ID", sql, databaseManager, writer);

                // Fiscal Period
                sql = "select courantDebut as StartDate, courantFin as EndDate from periodes";
                exportResult("FISCALPERIOD", sql, databaseManager, writer);
                // Identification is closed before OPERATIONMODE, so that element is a sibling of
                // Identification, not a child.
                writer.WriteEndElement();


                // Operation Mode
                sql = "select typeRapport as operationmode from mandat";
                exportResult("OPERATIONMODE", sql, databaseManager, writer);

                databaseManager.Close();
            }

            if (File.Exists(chiffrierPath))
            {
                SqlCeDatabaseManager databaseManager = new SqlCeDatabaseManager(chiffrierPath);
                databaseManager.Open();

                // Data is started before the year test below, so a year the test rejected would
                // still get an empty Data element.
                writer.WriteStartElement("Data");
                // Repeats the year filter of exportCustomer, so through that caller this test
                // always passes.
                if (year.Name == "2012" || year.Name == "2011")
                {
                    Console.WriteLine("Exporting " + year.Name);

                    // Numbers
                    string sql;
                    // Comparative
                    sql = "select noligne as linenumber,instanceid as lineindex,nosousligne as multilineindex,comparatifInitialDebit as debit, comparatifInitialCredit as credit,comparatifManuelDebit as manualdebit, comparatifManuelCredit as manualcredit from sousligne";
                    // COMPARATIF takes every sousligne row, null amounts included; a database null
                    // comes back as DBNull, whose ToString is empty, so it appears as an empty
                    // element.
                    exportResult("COMPARATIF", sql, databaseManager, writer);

                    // Adjustmement
                    sql = "select noligne as linenumber,instanceid as lineindex,nosousligne as multilineindex,operationDebit as debit, operationCredit as credit from sousligne where operationDebit is not null or operationCredit is not null";
                    // Unlike COMPARATIF, OPERATION keeps only rows where at least one of the two
                    // operation amounts is set.
                    exportResult("OPERATION", sql, databaseManager, writer);

                    // Trial balance
                    sql = "select noligne as linenumber,instanceid as lineindex,nosousligne as multilineindex,bvDebitDefault as debit, bvCreditDefault as credit,balanceverificationdebit as manualdebit,balanceverificationcredit as manualcredit,usebvdebitdefault as useimporteddebit,usebvcreditdefault as useimportedcredit from sousligne";
                    exportResult("TRIALBALANCE", sql, databaseManager, writer);

                    // Adjustment Details
                    // Entries

                    sql = "SELECT ecritureType as type, description FROM Ecriture";
                    exportResult("ENTRIES", sql, databaseManager, writer);

                    // The inner joins leave out any entry line whose target sub-line or entry is
                    // not found.
                    sql = "select ecriture.description,s.noligne as linenumber, s.instanceid as lineindex, nosousligne as multilineindex,e.debit as debit, e.credit as credit from ligneecriture e inner join sousligne s on s.id = e.targetid inner join ecriture on ecritureid = ecriture.id";

                    exportResult("ENTRYLINES", sql, databaseManager, writer);
                    sql = "select LigneID as linetype,enabled from ecritureautosettings";
                    exportResult("AUTOREGUL", sql, databaseManager, writer);

                    // Labels
                    sql = "select noligne as linenumber,'0' as lineindex,null as multilineindex, libelle as description from ligne where libelle is not null";
                    string sql2 = "select noligne as linenumber,instanceid as lineindex,nosousligne as multilineindex, libelle as description from sousligne where libelle is not null";
                    // Both queries write LINELANG elements with the same child names; line-level
                    // labels get lineindex 0 and an empty multilineindex, which tells them apart
                    // from sub-line labels.
                    exportResult("LINELANG", sql, databaseManager, writer);
                    exportResult("LINELANG", sql2, databaseManager, writer);

                    // Detail default
                    sql = "select detaildefault.codeGL,noligne as linenumber,sousligne.instanceID as lineindex,nosousligne as multilineindex, description, debit,credit,detaildefault.instanceid as detailid from detaildefault " +
                          " inner join sousligne on sousligne.id=detaildefault.sousligneid";

                    // This and the detail queries below join each detail row to sousligne for its
                    // line number, sub-line instance and sub-line number, so a detail row without
                    // a matching sousligne is not exported; detailid carries the detail row's own
                    // instanceid.
                    exportResult("DETAILDEFAULT", sql, databaseManager, writer);

                    // Detail action
                    sql = "select a.codeGL,noligne as linenumber, s.instanceid as lineindex,nosousligne as multilineindex, description,rachetees as quantityacquired,emises as quantityreleased,valeurunitaire as unitprice,nbr as quantity,a.instanceid as detailid from detailactions a " +
                        " inner join sousligne s on s.id = a.sousligneid";
                    exportResult("DETAILSHARE", sql, databaseManager, writer);

                    // Detail pending
                    sql = "select a.codeGL,noligne as linenumber, s.instanceid as lineindex,nosousligne as multilineindex, description,a.debit as debit, a.credit as credit, depotscirculation as depositamount,chequescirculation as checkamount,a.instanceid as detailid from detailcirculation a " +
                        " inner join sousligne s on s.id = a.sousligneid";
                    exportResult("DETAILPENDING", sql, databaseManager, writer);

                    sql = "select d.codeGL,noligne as linenumber, s.instanceid as lineindex,nosousligne as multilineindex, description, qtAnP as lastquantity, qtAnC as quantity, prixanp as lastunitprice, prixanc as unitprice, valueanp as lasttotal,valueanc as total,null as nquantity, null as nunitprice, null as ntotal,null as rquantity, null as runitprice, null as rtotal,  'STOCK' as type,d.instanceid as detailid  from detailstock d " +
                      " inner join sousligne s on s.id=d.sousligneid";

                    sql2 = "select d.codeGL,noligne as linenumber, s.instanceid as lineindex,nosousligne as multilineindex, description, qtAdmAnC as quantity,qtAdmAnp as lastquantity, prixAdmanc as unitprice,prixAdmanp as lastunitprice, valueAdmanc as total,valueAdmanp as lasttotal, qtNAdmAnC as nquantity,qtNAdmAnp as lastnquantity, prixNAdmanc as nunitprice,prixNAdmanp as lastnunitprice, valueNAdmanc as ntotal,valueNAdmanp as lastntotal,'NONELI' as type,d.instanceid as detailid  from detailstockagricole d " +
                        " inner join sousligne s on s.id=d.sousligneid";

                    string sql3 = "select d.codeGL,noligne as linenumber, s.instanceid as lineindex,nosousligne as multilineindex, description,qtAdmAnp as lastquantity, qtAdmAnC as quantity, prixAdmanp as lastunitprice,prixAdmanc as unitprice, valueAdmanc as total,valueAdmanp as lasttotal, qtNAdmAnC as nquantity,qtNAdmAnp as lastnquantity, prixNAdmanc as nunitprice,prixNAdmanp as lastnunitprice, valueNAdmanc as ntotal,valueNAdmanp as lastntotal,qtRevAnc as rquantity,qtRevAnp as lastrquantity, prixRevAnc as runitprice,prixRevAnp as lastrunitprice, valueRevAnC as rtotal,valueRevAnp as lastrtotal,'RESELL' as type,d.instanceid as detailid  from detailstockagricolerevente d " +
                          " inner join sousligne s on s.id=d.sousligneid";

                    // The three stock tables share the DETAILSTOCK name, and the type column
                    // (STOCK, NONELI or RESELL) marks the source. Fields a table lacks are
                    // selected as null and print empty, yet the column sets differ, e.g.
                    // lastnquantity appears only for NONELI and RESELL, so child elements vary by
                    // type.
                    exportResult("DETAILSTOCK", sql, databaseManager, writer);
                    exportResult("DETAILSTOCK", sql2, databaseManager, writer);
                    exportResult("DETAILSTOCK", sql3, databaseManager, writer);

                    // Detail Debt short term
                    sql = "select d.codeGL,noligne as linenumber, s.instanceid as lineindex,nosousligne as multilineindex, debit,credit, montantautorise as authorizedamount, tauxinteret as interestrate ,daterenouvellement as renewdate,garantie as coverage,d.instanceid as detailid from detaildettecourtterme d " +
                        " inner join sousligne s on s.id=d.sousligneid;";

                    exportResult("DETAILDEBTSHORTTERM", sql, databaseManager, writer);

                    // Detail Detail Debt Long Term
                    sql = "select d.codeGL,noligne as linenumber, s.instanceid as lineindex,nosousligne as multilineindex, description, newEmprunt as newloan, capitalrembourse as capitalrefunded, soldeanp as balance, interetcapitalisenew as capitalisedinterest, renegociable as renewable, portion1 as part1, portion2 as part2, portion3 as part3, portion4 as part4, portion5 as part5, reporternewempruntauflux as reporttocashflow,d.instanceid as detailid from detaildettelongterme d " +
                       " inner join sousligne s on s.id=d.sousligneid";
                    exportResult("DETAILDEBTLONGTERM", sql, databaseManager, writer);

                    // Detail personal part
                    sql = "select d.codeGL,noligne as linenumber, s.instanceid as lineindex,nosousligne as multilineindex, description, debit,credit, partiepersonnelle as part,d.instanceid as detailid from detaildefaultpartie d " +
                        " inner join sousligne s on s.id=d.sousligneid";

                    exportResult("DETAILPERSONALPART", sql, databaseManager, writer);

                    // Detail immobilisation
                    sql = "select d.codeGL,noligne as linenumber, s.instanceid as lineindex,s.nosousligne as multilineindex, description, coutanp as balance,tauxvalue as rate, tauxType as ratetypecode, coutacquisition as acquisitioncost, coutdisposition as dispositioncost,ammsoldeanp as amortisationbalance, ammdepense as amortisationexpensecost, ammdisposition as amotisationdispositioncost, disposition as dispositionvalue, pertegain as profitlost, montantdecaisse as disbursedamount, dateacquisition as acquistiondate,d.instanceid as detailid  from detailimmobilisation d " +
                    " inner join sousligne s on s.id=d.sousligneid";
                    exportResult("DETAILIMMOBILISATION", sql, databaseManager, writer);

                    // Detail Investment
                    //// Detail placement
                    sql = "SELECT d.codeGL,s.noligne linenumber, s.instanceid as lineindex,nosousligne as multilineindex, 'DEFAULT' as type, d.description as description , coutanp as balance , coutacquisition as acquisitioncost , coutdisposition as dispositioncost , disposition as disposition ,pertegain as profitlost ,coutanc as cost ,0 as shorttermamount ,0 as justvalue ,0 as pendingprofit,d.instanceid as detailid FROM DETAILPLACEMENT d INNER JOIN SOUSLIGNE S ON S.ID = d.sousligneId";
                    // The four investment tables share the DETAILINVESTMENT name and aliases, with
                    // type DEFAULT, SHORTTERM, PENDING or JUSTVALUE marking the source; fields a
                    // table lacks are the constant 0 here, not null, so they print as 0.
                    exportResult("DETAILINVESTMENT", sql, databaseManager, writer);

                    //// Detail placement avec court terme
                    sql = "SELECT d.codeGL,s.noligne linenumber, s.instanceid as lineindex,nosousligne as multilineindex, 'SHORTTERM' as type, d.description as description , coutanp as balance , coutacquisition as acquisitioncost , coutdisposition as dispositioncost , 0 as disposition ,pertegain as profitlost ,coutanc as cost ,courtterme as shorttermamount ,0 as justvalue ,0 as pendingprofit,d.instanceid as detailid FROM DETAILPLACEMENTAvecCourtTerme d INNER JOIN SOUSLIGNE S ON S.ID = d.sousligneId";
                    exportResult("DETAILINVESTMENT", sql, databaseManager, writer);

                    //// Detail placement avec gain latent
                    sql = "SELECT d.codeGL,s.noligne linenumber, s.instanceid as lineindex,nosousligne as multilineindex, 'PENDING' as type, d.description as description, coutanp as balance, coutacquisition as acquisitioncost, coutdisposition as dispositioncost, disposition as disposition,pertegain as profitlost,coutanc as cost,0 as shorttermamount,justevaleur as justvalue,gainslatents as pendingprofit,d.instanceid as detailid FROM DETAILPLACEMENTAvecGainLatent d INNER JOIN SOUSLIGNE S ON S.ID = d.sousligneId";
                    exportResult("DETAILINVESTMENT", sql, databaseManager, writer);

                    //// Detail placement avec justevaleur
                    sql = "SELECT d.codeGL,s.noligne linenumber, s.instanceid as lineindex,nosousligne as multilineindex, 'JUSTVALUE' as type, d.description as description, coutanp as balance, coutacquisition as acquisitioncost, coutdisposition as dispositioncost, disposition as disposition,pertegain as profitlost,coutanc as cost,0 as shorttermamount,justevaleur as justvalue,0 as pendingprofit,d.instanceid as detailid FROM DETAILPLACEMENTAvecjustevaleur d INNER JOIN SOUSLIGNE S ON S.ID = d.sousligneId";
                    exportResult("DETAILINVESTMENT", sql, databaseManager, writer);

                    // Detail Obligation
                    sql = "select d.codeGL,s.noligne as linenumber, s.instanceid as lineindex,nosousligne as multilineindex, description, soldeanp as balance, newemprunt as loanamount, capitalrembourse as capitalrefund, renegociable as renewable, capitalportion1 as captitalpart1, capitalportion2 as captitalpart2, capitalportion3 as captitalpart3, capitalportion4 as captitalpart4, capitalportion5 as captitalpart5, capitalportionAutre as captitalpartother, interetportion1 as interestpart1, interetportion2 as interestpart2, interetportion3 as interestpart3, interetportion4 as interestpart4, interetportion5 as interestpart5, interetportionAutre as interestpartOther,interetcapitalisenew as capitalzedinterestnew,soldeanc as cost,d.instanceid as detailid from detailobligation d " +
                    " inner join sousligne s on s.id=d.sousligneid";
                    exportResult("DETAILOBLIGATION", sql, databaseManager, writer);

                    // Detail apport reporte
                    try
                    {
                        // Any exception from this query, a missing table for instance, is caught
                        // and reported on the console, and the export continues with closing Data.
                        sql = "select d.codeGL,s.noligne as linenumber, s.instanceid as lineindex,nosousligne as multilineindex, soldeanp as balance, newapport as newapport, amortissement as amortized, portioncourtterme as partshortterm,d.instanceid as detailid from detailapportreporte d " +
                        " inner join sousligne s on s.id=d.sousligneid";
                        exportResult("DETAILAPPORTREPORTE", sql, databaseManager, writer);
                    }
                    catch (Exception)
                    {
                        Console.WriteLine("This account does not have the DETAILAPPORTREPORTE table...");
                    }
                }
                // Closes Data; the Close that follows releases the chiffrier database.
                writer.WriteEndElement();
                databaseManager.Close();
                Console.WriteLine("Closing database");
            }
            // Closes Year whether or not either database file existed.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes every column of every row as direct children of one Table element with no element
        /// per row, so rows are told apart only by the column sequence repeating; values use plain
        /// ToString, without the decimal-point handling of exportResult.
        /// </summary>
        static void exportTable(string tableName, SqlCeDatabaseManager manager, XmlTextWriter writer)
        {
            string sql = "SELECT * FROM " + tableName;
            var command = manager.CreateCommand(sql);
            var reader = command.ExecuteReader();
            writer.WriteStartElement("Table");
            writer.WriteAttributeString("name", tableName);

            // Columns
            while (reader.Read())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    writer.WriteStartElement(reader.GetName(i));
                    writer.WriteString(reader.GetValue(i).ToString());
                    writer.WriteEndElement();
                }
            }
            // Table is ended after the loop, so a table with no rows still yields an empty Table
            // element carrying its name.
            writer.WriteEndElement();
            reader.Close();
        }

        /// <summary>
        /// Runs one query on an open manager and writes one resultName element per row, each with
        /// one child per column named after the column alias, so aliases must be valid XML names. A
        /// query with no rows writes nothing, not even an empty element.
        /// </summary>
        static void exportResult(string resultName, string sql, SqlCeDatabaseManager manager, XmlTextWriter writer)
        {
            var command = manager.CreateCommand(sql);
            var reader = command.ExecuteReader();

            while (reader.Read())
            {
                writer.WriteStartElement(resultName);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    writer.WriteStartElement(reader.GetName(i));
                    // float and double print with the current culture, so under a decimal-comma
                    // culture 1234.5 prints as 1234,5 and the replace turns it into 1234.5; other
                    // values are written as their ToString gives them.
                    if (reader.GetValue(i) is float)
                        writer.WriteString(reader.GetValue(i).ToString().Replace(",", "."));
                    else if (reader.GetValue(i) is double)
                        writer.WriteString(reader.GetValue(i).ToString().Replace(",", "."));
                    else
                        writer.WriteString(reader.GetValue(i).ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                // Flushing after each row pushes that row to the file before the next row is read.
                writer.Flush();
            }
            // The reader and command are released here, before the caller runs its next query on
            // the same manager.
            reader.Close();
            reader.Dispose();
            command.Dispose();
            reader = null;
            command = null;
        }
    }
}
