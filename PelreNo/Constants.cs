using System;

namespace PelreNo
{
    public class Constants
    {

        //form1 objects
        public string formlabel = "BRAROVEL";

        ////tabpage1
        public string strhelp = "<html><head><meta http-equiv=Content-Type content=\"\"text/html; charset=windows-1252\"\">" +
		"<title>BRAROVEL Information</title><style><!-- /* Font Definitions */ @font-face {font-family:SimSun; " +
		"panose-1:2 1 6 0 3 1 1 1 1 1;}@font-face {font-family:\"\"\\@SimSun\"\"; panose-1:2 1 6 0 3 1 1 1 1 1;} /* Style " +
		"Definitions */ p.MsoNormal, li.MsoNormal, div.MsoNormal {margin:0cm; margin-bottom:.0001pt; font-size:12.0pt; " +
		"font-family:\"\"Arial\"\";}a:link, span.MsoHyperlink {color:blue; text-decoration:underline;}a:visited, " +
		"span.MsoHyperlinkFollowed {color:purple; text-decoration:underline;}@page Section1 {size:612.0pt 792.0pt; " +
		"margin:72.0pt 90.0pt 72.0pt 90.0pt;}div.Section1 {page:Section1;}--></style></head><body lang=EN-CA link=blue vlink=purple>" +
		"<div class=Section1><p class=MsoNormal>&nbsp;</p><p class=MsoNormal>Click on the following link to download the latest BRAROVEL manual and related files from the web:</p><p class=MsoNormal>&nbsp;</p>" +
		"<p class=MsoNormal><a href=\"\"http://www.testbench.example/home/BRAROVEL\"\">http://http://www.testbench.example/home/BRAROVEL</a></p><p class=MsoNormal>&nbsp;</p>" +
		"<p class=MsoNormal>In order to view the manual, you need to install Microsoft Word or OpenOffice. Download the latest OpenOffice from the following link:</p>" +
		"<p class=MsoNormal>&nbsp;</p><p class=MsoNormal><a href=\"\"http://www.openoffice.org/\"\">http://www.openoffice.org/</a></p><p class=MsoNormal>&nbsp;</p>" +
		"<p class=MsoNormal>If any of the links are broken; or if you have any questions, bug reports, suggestions for translations or feature requests, please email Alex Morgan " +
		"at:</p><p class=MsoNormal>&nbsp;</p><p class=MsoNormal><a href=\"\"mailto:support@testbench.example\"\">support@testbench.example</a></p>" +
		"<p class=MsoNormal>&nbsp;</p><p class=MsoNormal>&nbsp;</p><p class=MsoNormal>&nbsp;</p><p class=MsoNormal>&nbsp;</p></div></body></html>";

        //Button labels
        public string btnClearSelectionText;
        public string b16AdvanceText;
        public string b17BackText;
        public string b14ItemsText;
        public string b15ItemsText;
        public string b1WelcomeText = "Welcome";
        public string b2ImportText = "Responses";
        public string b3ItemKeysText = "Key"; public string b4ItemAn = "Items";
        public string b5Validity = "Factor"; public string b6DIFText = "Bias";
        public string b7Interpret = "Levels"; public string b8EquatingText = "Equate";
        public string b9ItemSelectionText = "Select"; public string b10ExportText = "Finish";
        public string b11AboutText = "About";
        public string b12HelpText = "Help";
        public string b13ScoresText = "Scale";

        //output labels
        public string progresstext;
        public string finishedtext;

        public string i1WelcomeText;
        public string i2ImportEText;
        public string i2ImportIText, i2ImportINewText, i2ImportIRefText;
        public string i3ItemKeysText, i3ItemKeysRefText, i4ItemAn;
        public string i5Validity, i6DIFText, i7Interpret, i8EquatingText;
        public string i9ItemSelectionText, i10ExportText, i11AboutText;
        public string i13ScoresText, radioButton1Text, radioButton2Text;
        public string radioButton3Text, radioButton4Text;
        public string radioButton5Text, radioButton6Text;
        public string datatypes, datatypesI, datatypesE;

        //version 4.0

        public string instrwarning;

        //tabIntroduction

        public string btnOpenFile;
        public string btnSaveFile;

        //tabAnalyzeItems

        public string btnAnalyze;
        public string btnRefreshItems;

        //version 4.0

        //tabScores
        public string btnCalculate;
        public string rdoRescale;
        public string rdoSetScale;
        public string lblSetMean;
        public string lblSetSD;

        //tabEquating

        public string btnUpdate;
        public string btnEquate;

        public string btnMainMenu;

        public string factGood;
        public string factGoodButMiskeyed;
        public string factBad;
        public string factWarn;
        public string msgAnalysisFailed;
        public string msgNoResults;
        public string originalreference;
        public string lblLocationText;
        public string lblScaleText;
        public string typenewNameHere;
        public string performanceLevels;
        public string information;

        public string probability;
        public string threshold;
        public string trueScore;

        public string original;
        public string target;
        public string equated;

        public string saveAllTables;
        public string saveLocation;
        public string hasBeenSaved;
        public string hasNotBeenSaved;
        public string success;
        public string fail;
        public string allTablesSaved;
        public string allTablesNotSaved;
        public string hitCancel;
        public string cancelled;
        public string checkItems;
        public string importedItems;
        public string proficiency;
        public string standardError;
        public string sterror;
        public string differentialItemFunc;
        public string testEquatingResults;
        public string calculationCompleted;
        public string calculationNotCompleted;
        public string itemAnalysis;
        public string group;
        public string high;
        public string medium;
        public string low;
        public string total;
        public string plausibleDistractors;
        public string itemResponseFunction;
        public string miskey;
        public string multipleKeys;
        public string tooEasy;
        public string tooDifficult;
        public string confusing;
        public string excellent;
        public string susceptibleGuessing;
        public string adequate;
        public string appropriateLow;
        public string appropriateHigh;
        public string reanalyze;
        public string loading;
        public string tooManyCategories;
        public string checkResponses;
        public string exit;
        public string specResponseCodes;
        public string selectWeight;
        public string addlevels;
        public string totalItems;
        public string addnewScore;
        public string selectItems;
        public string numParameters;
        public string scoringMethod;
        public string selectTable;
        public string clear;
        public string norm;
        public string deleteRows;
        public string referenceGroup;
        public string focusGroup;
        public string idLabeltext;
        public string btnCheckItems;
        public string stringWeights;
        public string msgFeedback;
        public string msgThanksFeedback;
        public string msgFeedbackError;




		//New strings for version 3.4
		public string txtInstitution;
        public string freeLicense;
        public string proLicense;
        public string noLicense;
        public string txtEmail;
        public string txtRegistrationcode;
        public string tooManyItems;
        public string btnRegister;
        public string btnActivate;
        public Constants(int language)
        {

            //Button labels
            b16AdvanceText = "Next>>";
            b17BackText = "<<Back";
            b14ItemsText = "Reference Bank";
            b15ItemsText = "Item Bank";

            //output labels
            progresstext = "Processing your request...";
            finishedtext = "The process has finished successfully!";

            i1WelcomeText = "\r" +
		    "The following wizard will explain step-by-step which data and specifications are required for your analysis.\r" +
		    "\r" + "After you complete each step correctly, click Next button in the upper corner to go to the next step. " +
		    "\r" + "\r" + "You may return to previous steps by clicking the Back button.\r" + "\r" + "Click on the tabs at the " +
		    "top of the screen to go directly to a step, including the exit screen or help menu.\r" + "\r" + "Results may be saved from the exit page and all graphs may" +
		    " be exported by right-clicking on each graph.";

            i2ImportEText = "EXAMINEE RESPONSE DATA are the responses of individual examinees to individual items. " +
		    "\r" + "\r" + "Response data may also include other information, such as demographic information, survey data, identification fields, " +
		    "and sample weights. \r" + "\r" + "Click Open File to select a data file.\r" + "\r" + "Select the appropriate data table in your data file using the "+
            "drop-down menu (if required).";

            i2ImportIText = "You need to provide an ITEM PARAMETER DATA file. Item parameter data describe the properties of items. An item parameter file should "
            +   "include the following variables with the specified names:\r1) item name ('Name'),\r2) IRT parameters ('a' and 'b'),\r3) item response key ('Key'),"
            +   "\r4) performance levels ('Level'),\r5) content areas ('Content').";

            i2ImportINewText = "You need to provide NEW ITEM PARAMETERS that you will equate to a reference file.\r" +
            "\r" + "Item parameter data describe the properties of items. An item parameter file should include the following variables with the specified names:" +
            "\r1) item name ('Name'),\r2) IRT parameters ('a' and 'b'),\r3) item response key ('Key'),\r4) performance levels ('Level')," +
            "\r5) content areas ('Content').";

            i2ImportIRefText = "You need to provide a REFERENCE ITEM PARAMETER FILE. The item names should be the same as in the previous file.\r" +
            "\r" + "Item parameter data describe the properties of items. An item parameter file should include the following variables with the specified names:" +
            "\r1) item name ('Name'),\r2) IRT parameters ('a' and 'b'),\r3) item response key ('Key'),\r4) performance levels ('Level'),\r5) content areas ('Content').";


            i3ItemKeysText = "Specify the SCORING KEY for each item in the table below.\r" +
		    "\r" + "Do not enter a key for variables that should not be scored. " +
		    "\r" + "\r" + "Valid skip codes, which will not be scored as correct or incorrect, should be chosen from the list of response codes that appears once you update the response list." +
		    "\r" + "If you have a weight or ID variable in the data, select them from the drop-down menus.";

            i3ItemKeysRefText = "You have already uploaded a scoring key.\r" +
		    "\r" + "Confirm that the key is correct, check that you wish to use all the selected items, and click Analyze to score your data.";

            i4ItemAn = "These are the results of your item analysis. " +
		    "\r" + "\r" + "A red circle appears beside any problem items. Questionable items are noted with a yellow circle. Green items are effective." +
		    "\r" + "\r" + "Click on a specific item to view its properties." +
		    "\r" + "\r" + "You may de-select items by unclicking the checkbox beside an item. You may rerun the analysis with the reduced set of items by clicking " +
		    "Analyze." + "\r" + "\r" + "Refresh the list of items by clicking Refresh. If you need to change an item key, return to the previous step by clicking Back.";

            i5Validity = "These results indicate the degree to which your test is measuring a single dimension. " +
		    "\r" + "\r" + "The graph on the right should appear to be a sharp cliff with a right angle at the bottom. If there is a gradual slope, your test " +
		    "may be multidimensional." +
		    "\r" + "\r" + "The Loading column in the table below indicates how strongly each item is related to the major dimension of the test.";

            i6DIFText = "To collect evidence about the fairness of your test items:" +
		    "\r" + "\r" + "1) Select a variable from your data file." +
		    "\r" + "2) Choose the two values of the variable to compare.\r3) Click Calculate.\r4) Click on individual items to view a graph of the analysis results." +
		    "\r" + "\r" + "Note: the DIF statistics represent the average difference in percentage score for individuals from the two selected groups." +
		    "\r" + "Large percentage differences do not necessarily indicate item bias, but the items should be examined thoroughly.";

            i7Interpret = "Performance or proficiency levels are a useful way of interpreting test results. " +
		    "\r" + "\r" + "Assign performance levels to items in the table below (by default, all are assigned to one level).\r" + "\r" +
		    "Select a mastery threshold using the slider control. The mastery threshold is equivalent to the percentage-correct score required " +
		    "to master each performance level.\r" + "\r" + "Apply the values to a scored response file by clicking the Add Levels button on the right.";

            i8EquatingText = "Test results can be equated if the tests share common items." +
		    "\r" + "\r" + "Select or de-select items to use for equating in the table below.\r" + "\r" + "Click the Equate button to estimate the IRT " +
		    "equating constants." +
		    "\r" + "\r" + "Click the Update button to add equated scores or equated parameter estimates to your new files.";

            i9ItemSelectionText = "To select items for an efficient test:" +
		    "\r" + "\r" + "1) Enter the number of items you wish to have on the test." +
		    "\r" + "2) Select items that you require must be included on the test." +
		    "\r" + "3) Click on the button describing if you want a test optimized for low, medium or high proficiency students, or if you want a " +
		    "norm-referenced test that maximizes the average accuracy." +
		    "\r" + "\r" + "*Note: the criteria used to select items are statistical. To ensure a valid test, make sure the the balance of content by cognitive level" +
		    " is adequately covered in the summary table at the bottom.";

            i10ExportText = "Use the drop-down menu to select a table to view.  Click the Save Data button to save the results of your analysis. You may save all tables or one" +
		    " at a time." + "\r" + "\r" + "The two main files you SHOULD save, if they are available, are 'Scored' and 'Items1'.";

            i11AboutText = "About";

            i13ScoresText = "This is an overview of your test, including the accuracy of the test and overall results of the raw percentage-correct scores." +
		    "\r" + "\r" + "BRAROVEL also produces several scale scores, including IRT scale scores, percentile rank, normal curve scores (ZScores), standardized " +
		    "percentage scores (RawZScores), and IRT True Scores." + "\r" + "\r" +
		    "You can also calculate rescaled IRT scores using the controls on the bottom right by specifying a mean and standard deviation for the new scores." +
		    " You may either force the new scores to have this mean and standard deviation within the current sample or simply use the specifications to rescale the results" +
		    "\r" + "\r" + "Enter the target mean and standard deviation, choose a rescaling method, and click the Calculate button to add the rescaled scores to the results.";

            radioButton1Text = "Basic test analysis to calculate item parameters and examinee scores";
            radioButton2Text = "Detailed analysis for an assessment program";
            radioButton3Text = "Equate the results of a detailed analysis to a previously benchmarked item bank";
            radioButton4Text = "Equate two tests which share common items";
            radioButton5Text = "Select items to build a test";
            radioButton6Text = "Assign scores and performance levels to new response data";
            datatypes = "Item parameters,Examinee responses";
            datatypesI = "Item parameters";
            datatypesE = "Examinee responses";
            instrwarning = "You are viewing this page out of sequence. You may need to refresh the results to view the most accurate information. " +
                "For the best results, navigate using the Next and Back buttons.";


            //tabIntroduction
            btnOpenFile = "Open File";
            btnSaveFile = "Save Data";

            //tabAnalyzeItems
            btnAnalyze = "Analyze";
            btnRefreshItems = "Refresh Items";
            //version 4.0
            btnCalculate = "Calculate";
            rdoRescale = "Rescale";
            rdoSetScale = "Set Scale";
            lblSetMean = "Specify Mean";
            lblSetSD = "Specify St. Deviation";

            //tab equating
            btnUpdate = "Update";
            btnEquate = "Equate";

            //others
            btnMainMenu = "Main Menu";

            factGood = "This item is related to the primary content area being tested.";
            factGoodButMiskeyed = "This item is related to the primary content area being tested but appears to be miskeyed or confusing. " +
                "Try changing the answer key or revising the item wording to remove ambiguities.";
            factBad = "This item may not be related to the primary content area being tested. ";
            factWarn = "This item is related to other items in the test, but it may be influenced by factors other than the overall " +
                "content area the test is trying to measure. Including this item may reduce the validity of the test.";
            msgAnalysisFailed = "The analysis failed. Check your data and scoring key to ensure that weight variables are positive, that all respondents do not have the same score, " +
                "that items are not all either correct or incorrect, the data are not corrupted, and the scoring key is correct.";
            msgNoResults = "No results have been produced. Check your data and specifications and redo the analysis.";
            originalreference = "Population";
            lblLocationText = "Location adjustment";
            lblScaleText = "Scale Adjustement";
            typenewNameHere = "Type the new score name here.";
            performanceLevels = "Performance Levels";
            information = "Information";

            probability = "Probability";
            threshold = "Threshold";
            trueScore = "True Score";

            original = "Original";
            target = "Target";
            equated = "Equated";

            saveAllTables = "Do you wish to save all results tables? (Click No to only save the selected table)";
            saveLocation = "Where do you want to save the file?";
            hasBeenSaved = "has been saved.";
            hasNotBeenSaved = "has not been saved.";
            success = "Success";
            fail = "Fail";
            allTablesSaved = "All tables have been saved.";
            allTablesNotSaved = "There was an error. Not all tables saved correctly";
            hitCancel = "You hit cancel or closed the dialog.";
            cancelled = "Cancelled";
            checkItems = "Check to make sure the data table contains the correct item parameters. If necessary, select a different data table in the data file.";
            importedItems = "The data table below was imported as an item parameter file. Check to make sure it contains the correct item parameters.";
            proficiency = "Proficiency";
            standardError = "Standard Error";
            sterror = "StError";
            differentialItemFunc = "Differential Item Functioning: ";
            testEquatingResults = "Test Equating Results";
            calculationCompleted = "Calculation completed successfully.";
            calculationNotCompleted = "Calculation did not complete successfully.";
            itemAnalysis = "Item Analysis";
            group = "Group";
            high = "High";
            medium = "Medium";
            low = "Low";
            total = "Total";
            plausibleDistractors = "At least one of the distractors needs to be revised to be more plausible.";
            itemResponseFunction = "Item Response Function: ";
            miskey = "This item is likely miskeyed. Suggestion(s) for the correct key: ";
            multipleKeys = "This item may have multiple correct responses that have not been keyed. Review the following option(s): ";
            tooEasy = "This item may be too easy to provide meaningful statistical information. Only retain this item if it is necessary for content validity. ";
            tooDifficult = "This item may be too difficult to provide meaningful statistical information. " +
                "Consider revising the item to make it more relevant to students. ";
            confusing = "This item may be confusing or unrelated to the test subject area. ";
            excellent = "This item has excellent statistical measurement properties. ";
            susceptibleGuessing = "This item may be too susceptible to guessing. ";
            adequate = "This item has adequate measurement properties. ";
            appropriateLow = "However, it is most appropriate for lower-proficiency students.";
            appropriateHigh = "However, it is most appropriate for higher-proficiency students.";
            reanalyze = "The test must be re-analyzed to view this item";
            loading = "Loading";
            tooManyCategories = "There are too many values in the selected variables! Only score items with categorical responses (fewer than 15 categories).";

            //version 4
            checkResponses = "Check to make sure the table contains the correct person-item response data. If necessary, select a different table in the data file.";
            exit = "Exit";
            specResponseCodes = "Specify response codes(optional)";
            selectWeight = "Select weight variable(optional)";
            addlevels = "Add Levels";
            totalItems = "Total number of items";
            addnewScore = "Add New Scale Score";
            selectItems = "Click a button to select items.";
            numParameters = "# of item parameters";
            scoringMethod = "Scoring method:";
            selectTable = "Select a table";
            clear = "Clear";
            norm = "Norm";
            deleteRows = "Are you sure to delete all the selected rows?";
            referenceGroup = "Reference Group";
            focusGroup = "Focus Group";
            idLabeltext = "ID(optional)";
            btnCheckItems = "Update response value list";
            stringWeights = "You have selected a variable with non-numeric values. The weight variable must only have numeric values. Values less than 0 will be treated as 0.";
            msgFeedback = "Thank you for using BRAROVEL. If you found the software useful, you can help in the development of BRAROVEL by providing feedback (particularly the translations). " +
                "Please enter any comments you have about BRAROVEL in this box and click Submit (must be connected to the Internet). " + Environment.NewLine + Environment.NewLine +
                "If you just want to exit without providing feedback, click Close.";
            msgThanksFeedback = "Thank you for your feedback.";
            msgFeedbackError = "Your message could not be sent. Please try again when you are connected to the internet. BRAROVEL will now close.";


            //New strings for version 3.4
            txtInstitution = "Institution website (e.g., www.your-insitution-domain.net)";
            freeLicense = "You have access to BRAROVEL core functions. \r\rRegister online to activate advanced functions.";
            proLicense = "You have access to BRAROVEL advanced features.";
            noLicense = "You have access to BRAROVEL core functions. Register online to activate advanced functions.";
            txtEmail = "Enter email address here";
            tooManyItems = "You have pre-selected too many items. \r\rThe best items will be selected from the pre-selection.";
            btnClearSelectionText = "Clear";
            //labels
            txtRegistrationcode = "Paste Activation Code here";
            btnRegister = "Register online";
            btnActivate = "Activate your registration";

        }

    }

}
