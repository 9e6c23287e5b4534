/*
	BRAROVEL Constants
	
	This class defines a set of constants that are used in various parts of the software and need to change according
	to the text or language. This allows a user to internationalize the software. Simply in the Constructor replace
	each of the placeholder (eg. "Text") with the actual language.
*/
using System;
using System.Linq;
using System.Drawing;

namespace PelreNo
{
	public class Constants
	{
        //names of buttons in Form1
        public String formlabel = "BRAROVEL";

        public String strhelp = "<html><head><meta http-equiv=Content-Type content=\"\"text/html; charset=windows-1252\"\"><title>BRAROVEL Information</title><style><!-- /* Font Definitions */ @font-face {font-family:SimSun; panose-1:2 1 6 0 3 1 1 1 1 1;}@font-face {font-family:\"\"\\@SimSun\"\"; panose-1:2 1 6 0 3 1 1 1 1 1;} /* Style Definitions */ p.MsoNormal, li.MsoNormal, div.MsoNormal {margin:0cm; margin-bottom:.0001pt; font-size:12.0pt; font-family:\"\"Arial\"\";}a:link, span.MsoHyperlink {color:blue; text-decoration:underline;}a:visited, span.MsoHyperlinkFollowed {color:purple; text-decoration:underline;}@page Section1 {size:612.0pt 792.0pt; margin:72.0pt 90.0pt 72.0pt 90.0pt;}div.Section1 {page:Section1;}--></style></head><body lang=EN-CA link=blue vlink=purple><div class=Section1><p class=MsoNormal>&nbsp;</p><p class=MsoNormal>Click on the following link to download the latest BRAROVEL manual and related files from the web:</p><p class=MsoNormal>&nbsp;</p><p class=MsoNormal><a href=\"\"http://www.itemanalysis.example/BRAROVEL\"\">http://http://www.itemanalysis.example/BRAROVEL</a></p><p class=MsoNormal>&nbsp;</p><p class=MsoNormal>In order to view the manual, you need to install Microsoft Word or OpenOffice. Download the latest OpenOffice from the following link:</p><p class=MsoNormal>&nbsp;</p><p class=MsoNormal><a href=\"\"http://www.openoffice.org/\"\">http://www.openoffice.org/</a></p><p class=MsoNormal>&nbsp;</p><p class=MsoNormal>If any of the links are broken; or if you have any questions, bug reports, suggestions for translations or feature requests, please email Jordan Blake at:</p><p class=MsoNormal>&nbsp;</p><p class=MsoNormal><a href=\"\"mailto:jordan.blake@mail.example\"\">jordan.blake@mail.example</a></p><p class=MsoNormal>&nbsp;</p><p class=MsoNormal>&nbsp;</p><p class=MsoNormal>&nbsp;</p><p class=MsoNormal>&nbsp;</p></div></body></html>";

		public string btnClearSelectionText;

		public String b16AdvanceText;
		public String b17BackText;
		public String b1WelcomeText = "Welcome";
        public String b2ImportText = "Responses";

        public String b14ItemsText;
        public String b15ItemsText;

		public String b3ItemKeysText = "Key";
		public String b4ItemAn = "Items";
		public String b5Validity = "Factor";
		public String b6DIFText = "Bias";
		public String b7Interpret = "Levels";
		public String b8EquatingText = "Equate";
		public String b9ItemSelectionText = "Select";
		public String b10ExportText = "Finish";
		public String b11AboutText = "About";
        public String b12HelpText = "Help";
		public String b13ScoresText = "Scale";

		//process panel labels
		public String progresstext;
		public String finishedtext;

		//instruction text
		public String i1WelcomeText;
		public String i2ImportEText;
		public String i2ImportIText;
        public String i2ImportINewText;
        public String i2ImportIRefText;
        public String i3ItemKeysText;
        public String i3ItemKeysRefText;
        public String i4ItemAn;
		public String i5Validity;

		public String i6DIFText;
		public String i7Interpret;
		public String i8EquatingText;
		public String i9ItemSelectionText;
		public String i10ExportText;
		public String i11AboutText;
        public String i13ScoresText;

		//radio button 1
		public String radioButton1Text;
		public String radioButton2Text;
		public String radioButton3Text;
		public String radioButton4Text;
		public String radioButton5Text;
		public String radioButton6Text;

		//tooltips
		public String datatypes;
		public String datatypesI;
		public String datatypesE;
        public String instrwarning;

		//button labels
		public string btnOpenFile;
        public string btnSaveFile;
		public string btnAnalyze;
		public string btnRefreshItems;
		public string btnCalculate;
        public string rdoRescale;
        public string rdoSetScale;
		public string lblSetMean;
		public string lblSetSD;
		public string btnUpdate;
		public string btnEquate;
		public string btnMainMenu;
		public string btnCheckItems;
        public string btnActivate;
        public string btnRegister;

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

		//labels for graphs
		public string performanceLevels;
		public string information;
		public string probability;
		public string threshold;
		public string trueScore;
		public string original;
		public string target;
		public string equated;

		//labels for SaveData
		public string saveAllTables;
		public string saveLocation;
		// [varname] has been saved as [filename] // or has not been saved as [filename]
		public string hasBeenSaved;
		public string hasNotBeenSaved;
		// Success  /// Fail
		public string success;
		public string fail;
		// Results table successfully saved or all results not saved as filename
		public string allTablesSaved;
		public string allTablesNotSaved;
		public string hitCancel;
		public string cancelled;

		//import procedures
		public string checkItems;
		public string importedItems;

		//Results panel labels
		public string proficiency;
		public string standardError;
		public string sterror;
		
		public string differentialItemFunc;
		public string testEquatingResults;
		public string calculationCompleted;
		public string calculationNotCompleted;

		//Item evaluation
		public string itemAnalysis;
		public string group;
		public string high;
		public string medium;
		public string low;
		public string total;

		public string plausibleDistractors;
		public string itemResponseFunction;

		//suggestions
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

		// item selection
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
        public string stringWeights;

        //Feedback
        public string msgFeedback;
        public string msgThanksFeedback ;
        public string msgFeedbackError ;

        public string txtInstitution;
        public string freeLicense;
        public string proLicense;
        public string noLicense;
        public string txtEmail;
        public string txtRegistrationcode;
        
        public string tooManyItems;

		public Constants(int language)
		{
			btnClearSelectionText = "Clear";

			//assign button text...
			b16AdvanceText = "Next>>";
			b17BackText = "<<Back";

			b14ItemsText = "Reference Bank";
			b15ItemsText = "Item Bank";

			progresstext = "Processing your request...";
			finishedtext = "The process has finished successfully!";

			//instruction text

			//Constants i1WelcomeText
			i1WelcomeText = "\rThe following wizard will explain step-by-step which data and specifications are required for your analysis.\r\rAfter you complete each step correctly, click Next button in the upper corner to go to the next step. \r\rYou may return to previous steps by clicking the Back button.\r\rClick on the tabs at the top of the screen to go directly to a step, including the exit screen or help menu.\r\rResults may be saved from the exit page and all graphs may be exported by right-clicking on each graph.";

			//Constants i2ImportEText
			i2ImportEText = "EXAMINEE RESPONSE DATA are the responses of individual examinees to individual items. \r\rResponse data may also include other information, such as demographic information, survey data, identification fields, and sample weights. \r\rClick Open File to select a data file.\r\rSelect the appropriate data table in your data file using the drop-down menu (if required).";
			//Constants i2ImportIText
			i2ImportIText = "You need to provide an ITEM PARAMETER DATA file. Item parameter data describe the properties of items. An item parameter file should include the following variables with the specified names:\r1) item name ('Name'),\r2) IRT parameters ('a' and 'b'),\r3) item response key ('Key'),\r4) performance levels ('Level'),\r5) content areas ('Content').";
            //Constants i2ImportINewText
            i2ImportINewText = "You need to provide NEW ITEM PARAMETERS that you will equate to a reference file.\r\rItem parameter data describe the properties of items. An item parameter file should include the following variables with the specified names:\r1) item name ('Name'),\r2) IRT parameters ('a' and 'b'),\r3) item response key ('Key'),\r4) performance levels ('Level'),\r5) content areas ('Content').";
            //Constants i2ImportIRefText
            i2ImportIRefText = "You need to provide a REFERENCE ITEM PARAMETER FILE. The item names should be the same as in the previous file.\r\rItem parameter data describe the properties of items. An item parameter file should include the following variables with the specified names:\r1) item name ('Name'),\r2) IRT parameters ('a' and 'b'),\r3) item response key ('Key'),\r4) performance levels ('Level'),\r5) content areas ('Content').";
            //Constants i3ItemKeysText
            i3ItemKeysText = "Specify the SCORING KEY for each item in the table below.\r\rDo not enter a key for variables that should not be scored. \r\rValid skip codes, which will not be scored as correct or incorrect, should be chosen from the list of response codes that appears once you update the response list.\rIf you have a weight or ID variable in the data, select them from the drop-down menus.";

            //Constants i3ItemKeysRefText
			i3ItemKeysRefText = "You have already uploaded a scoring key.\r\rConfirm that the key is correct, check that you wish to use all the selected items, and click Analyze to score your data.";

			//Constants i4ItemAn
			i4ItemAn = "These are the results of your item analysis. \r\rA red circle appears beside any problem items. Questionable items are noted with a yellow circle. Green items are effective.\r\rClick on a specific item to view its properties.\r\rYou may de-select items by unclicking the checkbox beside an item. You may rerun the analysis with the reduced set of items by clicking Analyze.\r\rRefresh the list of items by clicking Refresh. If you need to change an item key, return to the previous step by clicking Back.";

			//Constants i5Validity
			i5Validity = "These results indicate the degree to which your test is measuring a single dimension. \r\rThe graph on the right should appear to be a sharp cliff with a right angle at the bottom. If there is a gradual slope, your test may be multidimensional.\r\rThe Loading column in the table below indicates how strongly each item is related to the major dimension of the test.";

			//Constants i6DIFText
			i6DIFText = "To collect evidence about the fairness of your test items:\r\r1) Select a variable from your data file.\r2) Choose the two values of the variable to compare\r3) Click Analyze\r4) Click on individual items to view a graph of the analysis results.\r\rNote: the DIF statistics represent the average difference in percentage score for individuals from the two selected groups.\rLarge percentage differences do not necessarily indicate item bias, but the items should be examined thoroughly.";

			//Constants i7Interpret
			i7Interpret = "Performance or proficiency levels are a useful way of interpreting test results. \r\rAssign performance levels to items in the table below (by default, all are assigned to one level).\r\rSelect a mastery threshold using the slider control. The mastery threshold is equivalent to the percentage-correct score required to master each performance level.\r\rApply the values to a scored response file by clicking the Add Levels button on the right.";

			//Constants i8EquatingText
			i8EquatingText = "Test results can be equated if the tests share common items.\r\rSelect or de-select items to use for equating in the table below.\r\rClick the Equate button to estimate the IRT equating constants.\r\rClick the Update button to add equated scores or equated parameter estimates to your new files.";

			//Constants i9ItemSelectionText
			i9ItemSelectionText = "To select items for an efficient test:\r\r1) Enter the number of items you wish to have on the test\r2) Select items that you require must be included on the test\r3) Click on the button describing if you want a test optimized for low, medium or high proficiency students, or if you want a norm-referenced test that maximizes the average accuracy.\r\r*Note: the criteria used to select items are statistical. To ensure a valid test, make sure the the balance of content by cognitive level is adequately covered in the summary table at the bottom.";

			//Constants i10ExportText
			i10ExportText = "Use the drop-down menu to select a table to view.  Click the Save Data button to save the results of your analysis. You may save all tables or one-at-a-time.\r\rThe two main files you SHOULD save, if they are available, are 'Scored' and 'Items1'.";

			//Constants i11AboutText
			i11AboutText = "About";

			//Constants i13ScoresText
			i13ScoresText = "This is an overview of your test, including the accuracy of the test and overall results of the raw percentage-correct scores.\r\rBRAROVEL also produces several scale scores, including IRT scale scores, percentile rank, normal curve scores (ZScores), standardized percentage scores (RawZScores), and IRT True Scores.\r\rYou can also calculate rescaled IRT scores using the controls on the bottom right by specifying a mean and standard deviation for the new scores. You may either force the new scores to have this mean and standard deviation within the current sample or simply use the specifications to rescale the results\r\rEnter the target mean and standard deviation, choose a rescaling method, and click the Calculate button to add the rescaled scores to the results.";

			//Constants radioButton1Text
			radioButton1Text = "Basic test analysis to calculate item parameters and examinee scores";
			radioButton2Text = "Detailed analysis for an assessment program";
			radioButton3Text = "Equate the results of a detailed analysis to a previously benchmarked item bank";
			radioButton4Text = "Equate two tests which share common items";
			radioButton5Text = "Select items to build a test";
			radioButton6Text = "Assign scores and performance levels to new response data";

			//Constants datatypes
			datatypes = "Item parameters,Examinee responses";
			datatypesI = "Item parameters";
			datatypesE = "Examinee responses";
			instrwarning = "You are viewing this page out of sequence. You may need to refresh the results to view the most accurate information. For the best results, navigate using the Next and Back buttons.";

			//button labels
			btnOpenFile = "Open File";
            btnSaveFile = "Save Data";
			btnAnalyze = "Analyze";
			btnRefreshItems = "Refresh Items";
			btnCalculate = "Calculate";
            rdoRescale = "Rescale";
            rdoSetScale = "Set Scale";
			lblSetMean = "Specify Mean";
            lblSetSD = "Specify St. Deviation";
			
			btnUpdate = "Update";
			btnEquate = "Equate";
			btnMainMenu = "Main Menu";

			factGood = "This item is related to the primary content area being tested.";
			factGoodButMiskeyed = "This item is related to the primary content area being tested but appears to be miskeyed or confusing. Try changing the answer key or revising the item wording to remove ambiguities.";
			factBad = "This item may not be related to the primary content area being tested. ";
			factWarn = "This item is related to other items in the test, but it may be influenced by factors other than the overall content area the test is trying to measure. Including this item may reduce the validity of the test.";

			msgAnalysisFailed = "The analysis failed. Check your data and scoring key to ensure that weight variables are positive, that all respondents do not have the same score, that items are not all either correct or incorrect, the data are not corrupted, and the scoring key is correct.";
			msgNoResults = "No results have been produced. Check your data and specifications and redo the analysis.";
		
			originalreference = "Population";

			lblLocationText = "Location adjustment";
			lblScaleText = "Scale Adjustement";

			typenewNameHere = "Type the new score name here.";

			//labels for graphs
			performanceLevels = "Performance Levels";
			information = "Information";
			probability = "Probability";
			threshold = "Threshold";
			trueScore = "True Score";
			original = "Original";
			target = "Target";
			equated = "Equated";

			//labels for SaveData
			saveAllTables = "Do you wish to save all results tables? (Click No to only save the selected table)";
			saveLocation = "Where do you want to save the file?";
			// [varname] has been saved as [filename] // or has not been saved as [filename]
			hasBeenSaved = "has been saved.";
			hasNotBeenSaved = "has not been saved.";
			// Success  /// Fail
			success = "Success";
			fail = "Fail";
			// Results table successfully saved or all results not saved as filename
			allTablesSaved = "All tables have been saved.";
			allTablesNotSaved = "There was an error. Not all tables saved correctly";
			hitCancel = "You hit cancel or closed the dialog.";
			cancelled = "Cancelled";

			//import procedures
			checkItems = "Check to make sure the data table contains the correct item parameters. If necessary, select a different data table in the data file.";
			importedItems = "The data table below was imported as an item parameter file. Check to make sure it contains the correct item parameters.";

			//Results panel labels
			proficiency = "Proficiency";
			standardError = "Standard Error";
			sterror = "StError";
			
			differentialItemFunc = "Differential Item Functioning: ";
			testEquatingResults = "Test Equating Results";
			calculationCompleted = "Calculation completed successfully.";
			calculationNotCompleted = "Calculation did not complete successfully.";

			//Item evaluation
			itemAnalysis = "Item Analysis";
			group = "Group";
			high = "High";
			medium = "Medium";
			low = "Low";
			total = "Total";

			plausibleDistractors = "At least one of the distractors needs to be revised to be more plausible.";
			itemResponseFunction = "Item Response Function: ";

			//suggestions
			miskey = "This item is likely miskeyed. Suggestion(s) for the correct key: ";
			multipleKeys = "This item may have multiple correct responses that have not been keyed. Review the following option(s): ";
			tooEasy = "This item may be too easy to provide meaningful statistical information. Only retain this item if it is necessary for content validity. ";
			tooDifficult = "This item may be too difficult to provide meaningful statistical information. Consider revising the item to make it more relevant to students. ";
			confusing = "This item may be confusing or unrelated to the test subject area. ";
			excellent = "This item has excellent statistical measurement properties. ";
			susceptibleGuessing = "This item may be too susceptible to guessing. ";
			adequate = "This item has adequate measurement properties. ";
			appropriateLow = "However, it is most appropriate for lower-proficiency students.";
			appropriateHigh = "However, it is most appropriate for higher-proficiency students.";

			reanalyze = "The test must be re-analysed to view this item";
			loading = "Loading";

			tooManyCategories = "There are too many values in the selected variables! Only score items with categorical responses (fewer than 15 categories).";
			checkResponses = "Check to make sure the table contains the correct person-item response data. If necessary, select a different table in the data file.";

			exit = "Exit";

			// Reference Group Item Selection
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

            //Feedback
            msgFeedback = "Thank you for using BRAROVEL. If you found the software useful, you can help in the development of BRAROVEL by providing feedback (particularly the translations). Please enter any comments you have about BRAROVEL in this box and click Submit (must be connected to the Internet). " + Environment.NewLine + Environment.NewLine + "If you just want to exit without providing feedback, click Close.";
            msgThanksFeedback = "Thank you for your feedback.";
            msgFeedbackError = "Your message could not be sent. Please try again when you are connected to the internet. BRAROVEL will now close.";

            txtInstitution = "Institution website (e.g., www.your-insitution-domain.net)";

            freeLicense = "You have access to BRAROVEL core functions. \r\rRegister online to activate advanced functions.";
            proLicense = "You have access to BRAROVEL advanced features.";
            noLicense = "You have access to BRAROVEL core functions. Register online to activate advanced functions.";

            txtEmail = "Enter email address here";
            tooManyItems = "You have pre-selected too many items. \r\rThe best items will be selected from the pre-selection.";

            txtRegistrationcode = "Paste Activation Code here";
            btnRegister = "Register online";
            btnActivate = "Activate your registration";
		}
	}
}
