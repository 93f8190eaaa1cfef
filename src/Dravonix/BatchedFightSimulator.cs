/*
 * Runs one fight simulation for each subfolder of the overwrite-config folder under a root folder
 * given on the command line. Main sets the root, then Init sets up logging and beans and disables
 * Locale, and it must run before Run. For each patch folder, Run reloads the base XML config and
 * applies that folder's patch. It then builds a team from the simulator section, runs the dungeon,
 * and writes results prefixed with the folder name. The static Config is shared across passes and
 * rebuilt for each patch.
 */
using System;
using System.IO;
using System.Linq;
using Dravonix;

namespace Dravonix
{
    public class BatchedFightSimulator
    {
        private const string patchFolder = "/overwrite_config";
        private DataFightTeam team;
        private string rootFolder;
        private int dungeonId = 1;
        /// <summary>
        /// Base folders relative to rootFolder; Run prefixes each with rootFolder before reading.
        /// </summary>
        private readonly string[] baseConfigFolder = {"/config", "/config/activities"};

        public BatchedFightSimulator()
        {
        }

        public void Init()
        {
            LogToConsole.Init();

            FightSimulatorBeanInit.InitAllBeans();
            Locale.disabled = true;
        }

        public void Run()
        {
            Console.WriteLine("Start Simulation......");
            foreach (var folder in Directory.GetDirectories(rootFolder+patchFolder))
            {
                var patchName = Path.GetFileName(folder);
                FightSimulator simulator = new FightSimulator();
                Console.WriteLine("Start Simulation for config {0}............................", patchName);
                // The base config is reread with the reset flag true on every pass, which clears
                // the previous folder's patch before this folder's patch is applied on top.
                ConfigSerializer.ReadStaticFields(typeof(Config),
                    baseConfigFolder.Select(o => rootFolder+o).ToArray(),
                    DravonixDataFormat.DATA_FORMAT_XML,
                    true);
                ConfigSerializer.PatchStaticFields(typeof (Config), folder, DravonixDataFormat.DATA_FORMAT_XML);
				Config.BoradCastLoaded();
				
                dungeonId = Config.simulator.dungeon_id;
                team = new DataFightTeam();
                for (int i = 0; i < Config.simulator.team_card_ids.Count; i++)
                {

                    var cardId = Config.simulator.team_card_ids[i];
                    // The level defaults to 1 when the level list is null or shorter than the card
                    // list. For example, with 3 card ids and 2 levels, slot 2 gets level 1.
                    var level = Config.simulator.team_card_lvs == null || Config.simulator.team_card_lvs.Count <= i
                                    ? 1
                                    : Config.simulator.team_card_lvs[i];

                    // A card id of 0 leaves that slot without a member.
                    ConfCard cardConf = cardId != 0 ? Config.Get<ConfCard>(cardId, true) : null;
                    if (cardConf != null && !cardConf.HasLevel(level))
                    {
                        LogMan.Error("card {0} do not have level {1}", cardId, level);
                        // This return ends Run entirely, skipping the remaining patch folders and
                        // the closing messages.
                        return;
                    }

                    if(cardConf != null)
                    {
						// The member goes into slot i, matching its position in team_card_ids.
						team.SetMember(i, new DataCard(0, cardId, level, 0, 0, 0, 0, 0, 0));
                    }
                }
				simulator.AutoRun(dungeonId, team);
				// Output names carry the patch folder name so each patch's results are written
				// separately.
				simulator.WriteResult(patchName + "_");
				simulator.WriteInfo(patchName + "_info");
            }
			Console.WriteLine("Writing Simulation Result Successfully");
			Console.WriteLine("Simulation Done......");
		}

        public static void Main(string[] args)
        {
			BatchedFightSimulator s = new BatchedFightSimulator();
			if (args.Length == 1)
            {
				// Only a single argument sets the root folder.
				s.rootFolder = args[0];
            }
            
			s.Init();
			s.Run();
        }

    }
}
