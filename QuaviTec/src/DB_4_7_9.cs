/*
 * Registers MTBF report and component-editing permissions and adds two MTBF failure types to
 * tbl_failtypes, all as actions handed to PerformUpdate at the end of Run.
 */
namespace QuaviTec
{
    class DB_4_7_9 : KWSDBStructUpgradeBase
    {
        public DB_4_7_9()
            : base(4, 7, 9)
        {
        }

        public bool Run()
        {
            // Each permission row is keyed by a fixed GUID string and tagged with a Site, Group or
            // Project scope. The same GUID strings are reused in the link rows below, so they must
            // match character for character.
            ActionList.Add(new AddPermRowInsertAction("{96437696-6748-4572-8AC2-5BCA91E9B2EA}", "View Site MTBF Report", "View the site-level MTBF Status report.", AddPermRowInsertAction.PermRowTypes.Site));
            ActionList.Add(new AddPermRowInsertAction("{70594595-4F4F-41c8-BC22-054F95722FED}", "View Group MTBF Report", "View the group-level MTBF Status report.", AddPermRowInsertAction.PermRowTypes.Group));
            ActionList.Add(new AddPermRowInsertAction("{7D193CDA-C8D4-40cc-8772-B1DFA4FE0B98}", "View Project/Kiosk MTBF Reports", "View the project-level and kiosk-level MTBF Status reports.", AddPermRowInsertAction.PermRowTypes.Project));

            // Both link rows take the site-level report permission's GUID as the first argument
            // and the group-level or project/kiosk report GUID as the second, and they follow the
            // three rows that define those GUIDs.
            ActionList.Add(new AddPermLinkRowInsertAction("{96437696-6748-4572-8AC2-5BCA91E9B2EA}", "{70594595-4F4F-41c8-BC22-054F95722FED}"));
            ActionList.Add(new AddPermLinkRowInsertAction("{96437696-6748-4572-8AC2-5BCA91E9B2EA}", "{7D193CDA-C8D4-40cc-8772-B1DFA4FE0B98}"));

            ActionList.Add(new AddPermRowInsertAction("{C7991010-F641-472d-8D6F-867AA33741BE}", "Edit MTBF Component Types", "Allows a user to configure site-specific MTBF component types.", AddPermRowInsertAction.PermRowTypes.Site));
            ActionList.Add(new AddPermRowInsertAction("{48574F85-C0B7-4b5d-9B49-1B853BCC10FF}", "Edit MTBF Site Components", "View the site-level MTBF Status report.", AddPermRowInsertAction.PermRowTypes.Site));
            ActionList.Add(new AddPermRowInsertAction("{FC2F228E-2AB7-4381-B12F-9CDEA5CB75B4}", "Edit MTBF Group Components", "View the group-level MTBF Status report.", AddPermRowInsertAction.PermRowTypes.Group));
            ActionList.Add(new AddPermRowInsertAction("{02D860B1-73B7-40ce-8896-5A60590AED24}", "Edit MTBF Project/Kiosk Components", "View the project-level and kiosk-level MTBF Status reports.", AddPermRowInsertAction.PermRowTypes.Project));


            // Values are passed as SQL literal text: strings carry their own single quotes and
            // numbers are bare. This row uses failtype_id 14 with new_status_default 1.
            ActionList.Add(new CreateDB.RowDataInsertAction("tbl_failtypes",
                                                        new string[] { "failtype_id", "failtype_desc_short", "failtype_desc_full", "fail_hardoccur", "fail_occur_default", "fail_sort_order", "fail_group_id", "new_status_default" },
                                                        new string[] { "14", "'MTBF Warning Level'", "'The kiosk has one or more devices that have exceeded the MTBF Warning time.'", "1", "1", "110", "400", "1" })
                );
            // Has the same shape as the row above, with failtype_id 15, sort order 120 and
            // new_status_default 2; both rows share fail_group_id 400.
            ActionList.Add(new CreateDB.RowDataInsertAction("tbl_failtypes",
                                                        new string[] { "failtype_id", "failtype_desc_short", "failtype_desc_full", "fail_hardoccur", "fail_occur_default", "fail_sort_order", "fail_group_id", "new_status_default" },
                                                        new string[] { "15", "'MTBF Error Level'", "'The kiosk has one or more devices that have exceeded the MTBF Error time.'", "1", "1", "120", "400", "2" })
                );                
                                
            return PerformUpdate();
        }
    }
}
