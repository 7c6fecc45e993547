// Stand-in for the game's server: the daily missions (tasks with their progress and points, chests with their
// rewards) and the state report. Not the real service; the data below is made up.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class ServerUser
    {
        /// <summary>Every state code the game reported, in order.</summary>
        public List<int> states = new List<int>();
        private List<ServerDailyTask> dailyTasks;
        private List<ServerTreasure> treasures;

        public List<ServerDailyTask> DailyTasks
        {
            get
            {
                if (dailyTasks == null)
                {
                    dailyTasks = new List<ServerDailyTask>
                    {
                        new ServerDailyTask(1, 1001, "Arcade 3-3", "Enter arcade 3-3.", 1, 0, 20, 50, "task_arcade"),
                        new ServerDailyTask(2, 1003, "Special 3-3", "Enter special 3-3.", 1, 0, 20, 50, "task_special"),
                        new ServerDailyTask(3, 1005, "Tournament", "Win the tournament 3 times.", 3, 5, 30, 80, "task_taikai"),
                        new ServerDailyTask(4, 1008, "Gacha", "Draw the gacha once.", 1, 1, 20, 30, "task_gacha"),
                        new ServerDailyTask(5, 1010, "Friends", "Open the friend list.", 1, 0, 10, 20, "task_friend"),
                        new ServerDailyTask(6, 1012, "Stamina", "Recover 20 SP.", 20, 7, 10, 20, "task_shop"),
                        new ServerDailyTask(7, 1007, "My deck", "Open your deck.", 1, 1, 20, 20, "task_deck") { received = true },
                        new ServerDailyTask(8, 1013, "Other deck", "Choose another deck.", 1, 1, 20, 20, "task_deck") { received = true },
                    };
                }
                return dailyTasks;
            }
        }

        public List<ServerTreasure> Treasures
        {
            get
            {
                if (treasures == null)
                {
                    treasures = new List<ServerTreasure>
                    {
                        new ServerTreasure(1, 20, "box1", "Reach 20 points.", Reward(2, 1, 10)) { received = true },
                        new ServerTreasure(2, 40, "box2", "Reach 40 points.", Reward(1, 1, 1)),
                        new ServerTreasure(3, 100, "box3", "Reach 100 points.", Reward(1, 2, 1), Reward(2, 1, 50), Reward(2, 3, 100)),
                    };
                }
                return treasures;
            }
        }

        /// <summary>The points of the claimed tasks.</summary>
        public int ActivePoint()
        {
            int total = 0;
            foreach (ServerDailyTask task in DailyTasks)
            {
                if (task.received) total += task.active_point;
            }
            return total;
        }

        private static JsonObject Reward(int type, long id, int amount)
        {
            return new JsonObject { ["reward_type"] = type, ["reward_id"] = id, ["reward_amount"] = amount };
        }
    }

    public class ServerDailyTask
    {
        public int user_daily_task_id, task_id, demand_times, finish, active_point, exp;
        public string name, description, image;
        public bool received;

        public ServerDailyTask(int userDailyTaskId, int taskId, string name, string description, int demandTimes, int finish, int activePoint, int exp, string image)
        {
            user_daily_task_id = userDailyTaskId;
            task_id = taskId;
            this.name = name;
            this.description = description;
            demand_times = demandTimes;
            this.finish = finish;
            active_point = activePoint;
            this.exp = exp;
            this.image = image;
        }
    }

    public class ServerTreasure
    {
        public int treasure_id, require_active_point;
        public string image, description;
        public JsonObject[] rewards;
        public bool received;

        public ServerTreasure(int treasureId, int requireActivePoint, string image, string description, params JsonObject[] rewards)
        {
            treasure_id = treasureId;
            require_active_point = requireActivePoint;
            this.image = image;
            this.description = description;
            this.rewards = rewards;
        }
    }

    public partial class Server
    {
        /// <summary>The code of a claim that is not due (not finished, not reached, or claimed already).</summary>
        public const int ERROR_NOT_DUE = 701;

        [Api("user/state")]
        private JsonObject UserState(JsonObject req)
        {
            ServerUser user = Who(req);
            if (user == null) return Error(302);
            user.states.Add((int)req["state"]);
            return Ok();
        }

        [Api("daily/task_list")]
        private JsonObject DailyTaskList(JsonObject req)
        {
            ServerUser user = Who(req);
            if (user == null) return Error(302);
            JsonArray tasks = new JsonArray();
            foreach (ServerDailyTask t in user.DailyTasks)
            {
                tasks.Add(new JsonObject
                {
                    ["task_id"] = t.task_id,
                    ["task_name"] = t.name,
                    ["task_description"] = t.description,
                    ["demand_times"] = t.demand_times,
                    ["active_point"] = t.active_point,
                    ["exp"] = t.exp,
                    ["image"] = t.image,
                    ["user_daily_task_id"] = t.user_daily_task_id,
                    ["task_finish_number"] = t.finish,
                    ["user_active_point"] = t.received ? t.active_point : 0,
                    ["is_receive"] = t.received ? 1 : 0,
                });
            }
            JsonArray treasures = new JsonArray();
            foreach (ServerTreasure t in user.Treasures)
            {
                JsonArray rewards = new JsonArray();
                foreach (JsonObject r in t.rewards) rewards.Add(r.DeepClone());
                treasures.Add(new JsonObject
                {
                    ["treasure_id"] = t.treasure_id,
                    ["treasure_description"] = t.description,
                    ["require_active_point"] = t.require_active_point,
                    ["image"] = t.image,
                    ["is_receive"] = t.received ? 1 : 0,
                    ["reward_list"] = rewards,
                });
            }
            JsonObject res = Ok();
            res["DailyTaskList"] = tasks;
            res["DailyTreasureList"] = treasures;
            return res;
        }

        [Api("daily/active_point")]
        private JsonObject DailyActivePoint(JsonObject req)
        {
            ServerUser user = Who(req);
            if (user == null) return Error(302);
            ServerDailyTask task = user.DailyTasks.Find(t => t.user_daily_task_id == (int)req["user_daily_task_id"] && t.task_id == (int)req["task_id"]);
            if (task == null || task.received || task.finish < task.demand_times) return Error(ERROR_NOT_DUE);
            task.received = true;
            return Ok();
        }

        [Api("daily/treasure")]
        private JsonObject DailyTreasure(JsonObject req)
        {
            ServerUser user = Who(req);
            if (user == null) return Error(302);
            ServerTreasure treasure = user.Treasures.Find(t => t.treasure_id == (int)req["treasure_id"]);
            if (treasure == null || treasure.received || user.ActivePoint() < treasure.require_active_point) return Error(ERROR_NOT_DUE);
            treasure.received = true;
            JsonArray cards = new JsonArray(), currencies = new JsonArray();
            foreach (JsonObject r in treasure.rewards)
            {
                long id = (long)r["reward_id"];
                int amount = (int)r["reward_amount"];
                if ((int)r["reward_type"] == 1)
                {
                    int cardId = RewardCardId(id);
                    for (int i = 0; i < amount; i++) user.AddCard(cardId);
                    cards.Add(new JsonObject { ["id"] = id, ["amount"] = amount });
                }
                else
                {
                    if (id == 1) user.gem += amount;
                    else if (id == 3) user.friend_point += amount;
                    currencies.Add(new JsonObject { ["id"] = id, ["amount"] = amount });
                }
            }
            JsonObject res = Ok();
            res["cardList"] = cards;
            res["currencyList"] = currencies;
            res["pieceList"] = new JsonArray();
            return res;
        }

        /// <summary>The card of a reward card row of the master data.</summary>
        private int RewardCardId(long rewardCardId)
        {
            foreach (JsonNode row in Master["reward_card"].AsArray())
            {
                if ((long)row["reward_card_id"] == rewardCardId) return (int)row["card_id"];
            }
            return 0;
        }
    }
}
