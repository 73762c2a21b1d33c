/*
 * Drives the whole translation. It reads every row of the INFO table, wraps each in a
 * TranslationInfo, and handles it either inline or on its own worker thread. It then waits for the
 * workers and detaches the database. Each row either merges the selected language's columns into
 * the language-independent columns of one table and drops the other language columns, or keeps one
 * per-language table as the main table and drops the rest. The shared counter of active workers is
 * what both waiting methods poll.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace DatabaseTranslator
{
    class DatabaseTranslator
    {
        /// <summary>
        /// Selects which column group or table group of each INFO row is kept; Program rejects
        /// values below 1, since group 0 is the language-independent one.
        /// </summary>
        int languageIndex;
        /// <summary>
        /// Number of worker threads started and not yet finished; incremented before each start,
        /// decremented at the end of translateTable, and polled by Wait and WaitLimitExceeded.
        /// </summary>
        int activeThreadsCounter;
        const string infoTableName = "INFO";
        Mutex mutex = null;
        /// <summary>
        /// A MaximumThreadsAllowed of 0, the default setting, runs every row sequentially on the
        /// calling thread.
        /// </summary>
        bool UseMultithreading
        {
            get
            {
                return Properties.Settings.Default.MaximumThreadsAllowed != 0;
            }
        }

        public DatabaseTranslator(int _languageIndex)
        {
            this.languageIndex = _languageIndex;
            mutex = new Mutex();
        }

        public int TranslateAll()
        {
            DataTable table = readInfoTable();

            foreach (DataRow r in table.Rows)
            {
                TranslationInfo info = new TranslationInfo(r);
                if (UseMultithreading)
                {
                    // Blocks only while the counter is above the setting, so with a setting of 2 a
                    // new worker still starts while two are running.
                    WaitLimitExceeded();

                    Thread ourThread = new Thread(new ParameterizedThreadStart(translateTable));
                    System.Threading.Interlocked.Increment(ref activeThreadsCounter);
                    ourThread.Name = "Worker#" + activeThreadsCounter.ToString();
                    ourThread.Start(info);
                }
                else
                {
                    translateTable(info);
                }
            }

            Wait();

            // Detaching comes after Wait, so workers still using the database file have finished.
            DatabaseUtilities.detachDatabase();
            return 1;
        }

        private void translateTable(object obj)
        {
            TranslationInfo info = obj as TranslationInfo;
            List<string> sqlCommands = new List<string>();
            // Case one: the language columns live inside the table itself; values are copied and
            // saved first, and the drop statement is built afterwards so it runs after the copy is
            // stored.
            if (info.IsLanguageDependent)
            {
                if (DatabaseUtilities.tableExist(info.TableName))
                {
                    DatabaseUtilities.translateTable(info, this.languageIndex);
                    sqlCommands.AddRange(info.buildQueriesForDropLanguageDependentColumns());
                }
            }
            else if (info.IsLanguageDependentTables)
            {
                // Case two: each group's first entry names a table. With groups T; T_en; T_fr and
                // language 2, if T_fr exists the commands are drop T, drop T_en, copy T_fr into a
                // new T, drop T_fr, and re-add its key on T; if T_fr is missing, T is kept and
                // only T_en is dropped.
                List<List<string>> columns = info.getColumns();
                // The check is on the selected language's table; an index past the last group
                // counts as missing.
                bool mainTableExistsInDb = (languageIndex < columns.Count) && DatabaseUtilities.tableExist(columns[this.languageIndex][0]);
                for (int i = 0; i < columns.Count; i++)
                {
                    if (!mainTableExistsInDb && i == 0)
                    {
                        continue;
                    }

                    string tableName = columns[i][0];
                    if (!DatabaseUtilities.tableExist(tableName))
                    {
                        continue;
                    }

                    if (!mainTableExistsInDb || i != this.languageIndex)
                    {
                        sqlCommands.Add(string.Format(Properties.Resources.sqlDropTablePattern, tableName));
                        continue;
                    }
                    string sqlSelect = string.Format(Properties.Resources.sqlSelectAllIntoPattern, columns[0][0], tableName);
                    string sqlDrop = string.Format(Properties.Resources.sqlDropTablePattern, tableName);
                    // The key is read from the language table's schema now, while it still exists,
                    // because its drop only runs later when the command list is executed.
                    string sqlAddPk = DatabaseUtilities.buildAddPKSQL(columns[0][0], tableName);
                    sqlCommands.Add(sqlSelect);
                    sqlCommands.Add(sqlDrop);
                    if (sqlAddPk.Length > 0)
                        sqlCommands.Add(sqlAddPk);
                }
            }
            // executeCommands logs and skips failing statements itself, so a DbException here
            // comes from opening the connection. It is retried once a second, 11 attempts in all;
            // only after the last failure does retryCounter reach 11 and the failure get logged.
            int retryCounter = 0;
            do
            {
                try
                {
                    DatabaseUtilities.executeCommands(sqlCommands);
                    break;
                }
                catch (System.Data.Common.DbException)
                {
                    Thread.Sleep(1000);
                    retryCounter++;
                }
            } while (retryCounter <= 10);

            if (retryCounter > 10)
            {
                Program.logMessage(String.Format("Failed to execute command SQL{0}", string.Join("; ", sqlCommands)));
            }

            // Decrement only when TranslateAll did the matching increment, keeping the counter in
            // step with threads started.
            if (UseMultithreading)
                Interlocked.Decrement(ref activeThreadsCounter);
        }

        /// <summary>
        /// Polls every 100 ms until no worker remains; returns at once in sequential mode.
        /// </summary>
        private void Wait()
        {
            if (!UseMultithreading)
                return;

            do
            {
                Thread.Sleep(100);
            } while (activeThreadsCounter > 0);

        }

        private void WaitLimitExceeded()
        {
            while (activeThreadsCounter > Properties.Settings.Default.MaximumThreadsAllowed)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// If no INFO table exists, readTable returns an empty table and nothing is translated.
        /// </summary>
        private DataTable readInfoTable()
        {
            return DatabaseUtilities.readTable(infoTableName, DatabaseUtilities.eReadOptions.kReadData);
        }
    }
}
